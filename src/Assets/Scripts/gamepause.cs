/*
 * A pause menu that raycasts clicks through its own camera. play hides the menu. mainmenu adds
 * score plus a level bonus to the saved money and loads the main menu. replay logs an analytics
 * event and reloads the current scene.
 */
using UnityEngine;

public class gamepause : MonoBehaviour {
	public GameObject play;
	public GameObject mainmenu;
	public GameObject replay;
	public services serv;
	public AudioClip aclick;
	
	// Use this for initialization
	void Start () {
		serv = GameObject.FindGameObjectWithTag("services").GetComponent<services>();
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 mouse = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit2D hit = Physics2D.Raycast(mouse, Vector3.forward);
			if (hit.collider!=null)
			{
				if (hit.collider.gameObject==play)
				{
						if (game.sound)
					{
						AudioSource.PlayClipAtPoint (aclick, Vector3.zero);
					}
					// Deactivating this object also stops this Update from running.
					gameObject.SetActive(false);
				}
				if (hit.collider.gameObject==mainmenu)
				{
						if (game.sound)
					{
						AudioSource.PlayClipAtPoint (aclick, Vector3.zero);
					}
	
					 // Example: bonus 100 and happy 5 give 150. level2 gives 150 × 1.2 = 180,
					 // level1 multiplies by 1.3 and level3 by 1.4, and each result is cut down to
					 // an int.
					 int bonus = game.bonus+game.happy*10;

        	     if (game.level=="level2")
               	     bonus =(int)(bonus*1.2f);

         	     if (game.level=="level1")
         	         bonus =(int)(bonus*1.3f);

               		  if (game.level=="level3")
              	      bonus =(int)(bonus*1.4f);

                        game.moneyc+=game.score+bonus;
                	PlayerPrefs.SetInt("moneyc",game.moneyc);
					
					serv.playmainmenu();
					
					Application.LoadLevel("main_menu");
				}
				if (hit.collider.gameObject==replay)
				{
						if (game.sound)
					{
						AudioSource.PlayClipAtPoint (aclick, Vector3.zero);
					}
					
					// Any other level name leaves the label empty.
					string gamemode = string.Empty;
						if (game.level == "level2") gamemode = "easy";
						if (game.level == "level1") gamemode = "norm";
						if (game.level == "level3") gamemode = "hard";
						
						game.cga.analytics.TrackEvent("Replay in game", "Wave - "+game.current_wave.ToString(), "level - "+gamemode,1);
					
					Application.LoadLevel(Application.loadedLevel);
				}
			}
		}
	}
}
