using UnityEngine;

public class get_gift : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt("gift")!=0)
		{
			gameObject.SetActive (false);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// This is rechecked every frame, so the object hides once the gift is set.
		if (PlayerPrefs.GetInt("gift")!=0)
		{
			gameObject.SetActive (false);
		}
	}
}
