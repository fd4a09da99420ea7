/*
 * A clickable object that plays a click sound and loads scene. When tagi is replay, it first logs
 * a replay analytics event with the wave and difficulty.
 */
using UnityEngine;

public class open_scene : MonoBehaviour {
	
	public string scene;

	public AudioClip aclick;
	public string  tagi;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit2D hit = Physics2D.Raycast(mouse, Vector3.forward);
			if (hit.collider!=null)
			{
				if (hit.collider.gameObject==gameObject)
				{
					if (game.sound)
					{
						AudioSource.PlayClipAtPoint (aclick, Vector3.zero);
					}
					
					// The difficulty label is empty for any level other than level1, level2 or
					// level3.
					if (tagi == "replay")
					{
						string gamemode = string.Empty;
						if (game.level == "level2") gamemode = "easy";
						if (game.level == "level1") gamemode = "norm";
						if (game.level == "level3") gamemode = "hard";
						
						game.cga.analytics.TrackEvent("Replay in statis", "Wave - "+game.current_wave.ToString(), "level - "+gamemode,1);
					}
					
					Application.LoadLevel(scene);
				}
			}
		}
	}
}
