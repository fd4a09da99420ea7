using UnityEngine;

public class cache_res : MonoBehaviour {
	
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		
		// Redirect only when started from this scene; the object persists afterwards anyway.
		if (Application.loadedLevelName == "cache_res")
		Application.LoadLevel("main_menu");
		
	}
	
	public GameObject[] humans;
	public GameObject[] cars;
	
	// Update is called once per frame
	void Update () {
	
	}
}
