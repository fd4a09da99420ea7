/*
 * Keeps a rate button only while the saved "rateme" value is 2. A click on it logs an analytics
 * event, opens url and stores 1, so the button destroys itself on its next Start.
 */
using UnityEngine;

public class button_rateme : MonoBehaviour {

	public string url;

	// Use this for initialization
	void Start () {
	
		// An absent key reads as 0, so the button is removed unless 2 was stored.
		if (PlayerPrefs.GetInt("rateme")!=2)
		{

			DestroyObject(gameObject);
			
		}

	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButtonDown(0))
		{
			
			RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if ((ray.collider!=null) && (ray.collider.gameObject == gameObject))
			{

				game.cga.analytics.TrackEvent("Rate me","pushed","wave - "+game.current_wave, 1);

				Application.OpenURL(url);

				PlayerPrefs.SetInt("rateme",1);

			}
		}		
		
	}
}
