/*
 * Turns a left click whose 2D ray hits this object's collider into the exit action: it hides cam,
 * logs an analytics event with the current level and wave, then calls pjw.Show.
 */
using UnityEngine;

public class button_exit : MonoBehaviour {
	
	public GameObject cam;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit2D ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if ((ray.collider!=null) && (ray.collider.gameObject == gameObject))
			{

				cam.SetActive(false);

				game.cga.analytics.TrackEvent("Exit - in Android","level - "+game.level,"wave - "+game.current_wave, 1);

				pjw.Show(1,string.Empty);

			}
		}		

	}
}
