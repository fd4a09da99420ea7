/*
 * Holds the state that the level's scripts share through the static game class, and runs a level
 * through the main component. Start resets the shared counters, sizes the per-lane array, and
 * builds one wave component for each wave element in the attached XML and, if url_xml is set, in a
 * download. During play, walkers and hearts feed score, combo, happy and bonus into game. Update
 * turns these into the score display, combo payouts and the timed green phase. When game.gameover
 * is set outside God mode, it waits four seconds, banks score plus bonus as coins and loads the
 * acv_finish scene.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Xml;
using System.IO;
using System.Globalization;

/// <summary>
/// Static state shared by the level's scripts; static fields keep their values across scene loads.
/// </summary>
public static class game
{

	public static int ways;
	/// <summary>
	/// Walkers per lane; human_control decrements the entry for its lane when a walker finishes or
	/// dies. main.Start sizes this array.
	/// </summary>
	public static int[] way;

	public static int waves;
	public static int current_wave;

	public static bool waveactive;

	public static float density_min;
	public static float density_max;

	public static float multspeed;

	public static int score;

	public static GameObject m;

	/// <summary>
	/// Forwards to the combo counter of the main component stored in m, which main.Start sets.
	/// </summary>
	public static void combo()
	{

		m.GetComponent<main>().combo();

	}
	
	public static bool gameover = false;

	public static int id1 = -1;
	public static int id2 = -1;
	public static int id3 = -1;

	/// <summary>
	/// Coin total, read from PlayerPrefs when the class is first used and written back at game
	/// over.
	/// </summary>
	public static int moneyc = PlayerPrefs.GetInt("moneyc");

	public static int bonus;
	public static int total;

	/// <summary>
	/// Scene name of the current level; "level1", "level2" and "level3" choose the coin multiplier
	/// and the difficulty label in main.
	/// </summary>
	public static string level;

	/// <summary>
	/// Hearts collected toward the next green phase; main resets it once it passes 9.
	/// </summary>
	public static int happybar;

	public static int flevel;

	public static int count_oldes;

	public static int happy;

	/// <summary>
	/// Counts of combos paid out: x3 for exactly three finishes, x4 for four or more.
	/// </summary>
	public static int x3;
	public static int x4;

	/// <summary>
	/// When true, main ignores game over entirely.
	/// </summary>
	public static bool God_Mode;

	public static string revert_scene;
	
	public static bool connected_gsm;

	public static bool sound;
	
	public static bool music;

	/// <summary>
	/// Deaths since the last periodic ad; first_die marks whether the first death has already shown
	/// an ad.
	/// </summary>
	public static int count_die;

	public static int first_die;

	public static CGoogleAnalytics cga;
}

public class main : MonoBehaviour {

	public Sprite gameover;

	public TextMesh score;
	public TextMesh happy;

	public int waves;
	public int current_wave;

	public int ways;
	public GameObject[] way;

	public TextAsset file_xml;

	public string url_xml;

	public float human_scale;

	public GameObject[] humans;
	
	/// <summary>
	/// Walkers finished in the current combo window; they are paid out once the window ends.
	/// </summary>
	public int icombo;

	/// <summary>
	/// Times after which the combo window closes and the green phase ends.
	/// </summary>
	float old_combo_time;
	float old_green_time;

	public GameObject combo_x3;
	public GameObject combo_x4;
	public GameObject combo_excelent;

	public GameObject sem1;
	public GameObject sem2;

	public GameObject green;

	public GameObject waves_info;

	public GameObject endfil;

	public bool cendfil;

	public float endtime;

	public services serv;

	/// <summary>
	/// Each call moves the window's end to 1.2 seconds from now, so finishes closer together than
	/// that chain into one combo.
	/// </summary>
	public void combo()
	{

		icombo = icombo + 1;
		old_combo_time = Time.time + 1.2f;

	}

	/// <summary>
	/// Resets the per-level shared state; game.way has to be sized here before any walker finishes.
	/// </summary>
	void Start () {

		GameObject cache = GameObject.FindGameObjectWithTag("cache_res");
		
		humans = cache.GetComponent<cache_res>().humans;

		game.m = this.gameObject;
		game.score = 0;

		game.count_oldes = 0;

		game.flevel = 0;

		game.happy = 0;

		game.x3 = 0;
		game.x4 = 0;

		game.happybar = 0;
		
		game.bonus = 0;
		game.total = 0;

		game.ways = ways;
		game.way = new int[ways];

		game.waves = waves;
		
		game.current_wave = 0;
		current_wave = 0;

		// Waves from the XML asset are added first; a download from url_xml adds more wave
		// components later without removing these.
		LoadLevelxml();
		if (!string.IsNullOrEmpty(url_xml)) StartCoroutine(loadurl(url_xml));
		
		// A human_scale of 0 is treated as 1.
		if (human_scale == 0)
			human_scale = 1;

		sem1.SetActive(false);
		sem2.SetActive(false);
		
		green.SetActive(false);

		// Needs an object tagged "services"; playingame is called on it once per level start.
		serv = GameObject.FindGameObjectWithTag("services").GetComponent<services>();

		serv.playingame();
	}

	void Update () {

		score.text = game.score.ToString();
		happy.text = game.happy.ToString();
		
		if (game.gameover)
		{
			
			// In God mode game over stays set, but nothing else happens.
			if (game.God_Mode == false)
			{
				
				// cendfil makes the end overlay spawn only once and fixes the end time 4 seconds
				// later.
				if (cendfil == false)
				{

					cendfil = true;

					Instantiate(endfil, new Vector3(), new Quaternion());

					endtime = Time.time + 4;

				}

				if (Time.time > endtime)
				{

					game.gameover = false;
					game.waves = 0;

					// Example: bonus 20 and happy 3 give 50, which becomes 70 on level3; with
					// score 100 the player banks 170 coins.
					int bns = game.bonus + (game.happy * 10);

					if (game.level == "level2")
					{

						bns = (int)(bns * 1.2f);

					}

					if (game.level == "level1")
					{
						
						bns = (int)(bns * 1.3f);
						
					}

					if (game.level == "level3")
					{
						
						bns = (int)(bns * 1.4f);
						
					}

					int total = game.score + bns;

					game.moneyc = game.moneyc + total;
					
					PlayerPrefs.SetInt("moneyc",game.moneyc);

					serv.playmainmenu();

					game.count_die = game.count_die + 1;
					
					// Ads show on the first death and whenever count_die passes 2, so on deaths 1,
					// 3, 6, 9 and so on.
					if (game.first_die == 0)
					{

						game.first_die = 1;

						serv.showads();

					}

					if (game.count_die > 2)
					{

						game.count_die = 0;

						serv.showads();

					}


					// The analytics label names the difficulty: level2 is easy, level1 norm and
					// level3 hard; any other scene gives an empty label.
					string swave = string.Empty;

					if (game.level == "level2")
					{
						
						swave = "easy";
						
					}
					
					if (game.level == "level1")
					{
						
						swave = "norm";
						
					}
					
					if (game.level == "level3")
					{
						
						swave = "hard";
						
					}

					game.cga.analytics.TrackEvent("Died", "Wave - "+game.current_wave,"level - "+swave, 1);

					Application.LoadLevel("acv_finish");
				}


			}
		}

		// When the window closes, 3 finishes show the x3 popup, 4 the x4 popup and 5 or more the
		// excellent popup. Each finish adds 10 points, so 5 in a row give 50; with icombo 0 this
		// adds nothing.
		if (Time.time > old_combo_time)
		{

			if (icombo == 3)
			{

				GameObject mc = Instantiate(combo_x3,combo_x3.transform.position,new Quaternion());
				Destroy (mc, 3f);
				game.x3++;
			}
			if (icombo > 3)
			{

				if (icombo == 4)
				{

					GameObject mc = Instantiate(combo_x4,combo_x4.transform.position,new Quaternion());
					Destroy (mc, 3f);

				}
				if (icombo > 4)
				{

					GameObject mc = Instantiate(combo_excelent,combo_excelent.transform.position,new Quaternion());
					Destroy (mc, 3f);

				}
				game.x4++;
			}

			game.score = game.score + icombo * 10;
			icombo = 0;

		}

		// Ten collected hearts start a 10-second green phase and restart the count.
		if (game.happybar > 9)
		{

			game.happybar = 0;
			old_green_time = Time.time + 10;
			green.SetActive(true);
			green.SendMessage("start",10);

		}

		// sem1 and sem2 are shown only during the green phase; after it, all three objects are
		// hidden every frame.
		if (old_green_time > Time.time)
		{

			sem1.SetActive(true);
			sem2.SetActive(true);

		}
		else
        {

			sem1.SetActive(false);
			sem2.SetActive(false);
			green.SetActive(false);
			
		}

	}

	/// <summary>
	/// Builds wave components from file_xml; nothing happens without an asset or without at least
	/// one wave element.
	/// </summary>
	void LoadLevelxml()
	{
		if (file_xml!=null)
		{

			XmlDocument document = new XmlDocument();
			// A null resolver stops external resources named in the XML from being fetched.
			document.XmlResolver = null;
			
			document.LoadXml(file_xml.text);
			
			// The document is parsed only to count the waves, and that count replaces game.waves;
			// the reader below then walks the same text.
			int count = document.GetElementsByTagName("wave").Count;
		
			XmlTextReader reader = new XmlTextReader(new StringReader(file_xml.text));
			reader.XmlResolver = null;
			
			if (count > 0)
			{
				
				game.waves = count;
				
				while (reader.Read()) 
				{
					
					// Each wave element supplies id, multspeed, ch, dmin, dmax and h; the floats
					// are parsed in invariant culture, so a dot is the decimal separator on every
					// device.
					if (reader.Name == "wave")
					{
						
						int id = int.Parse(reader.GetAttribute("id"));

						float mspeed = float.Parse(reader.GetAttribute("multspeed"), CultureInfo.InvariantCulture);

						int ch = int.Parse(reader.GetAttribute("ch"));

						float d_min = float.Parse(reader.GetAttribute("dmin"), CultureInfo.InvariantCulture);
						float d_max = float.Parse(reader.GetAttribute("dmax"), CultureInfo.InvariantCulture);

						string h = reader.GetAttribute("h");
						
						wave _wave = gameObject.AddComponent<wave>();
						
						_wave.num_wave = id;
						_wave.count_humans = ch;
						_wave.density_min = d_min;
						_wave.density_max = d_max;
						_wave.multspeed = mspeed;
						_wave.wave_info = waves_info;

						// h lists 1-based indices into humans, separated by commas; the comma
						// count decides between a list and a single value.
						int count_humans = h.Count(f => f == ',');


						if (count_humans > 0)
						{
							
						
							_wave.humans = new GameObject[(count_humans+1)];
							
							string[] values = h.Split(',');
							
							int cw = 0;
							foreach (string vl in values)
							{
								
								int nhm = (int.Parse(vl)-1);

								bool find = false;
								while (find == false)
								{

									// Indices 8, 9, 10, 11 and 15 are used only if the PlayerPrefs
									// key formed from the index plus 2000 and "_locked" holds 1,
									// for example "2009_locked" for 9. Otherwise a random index is
									// drawn and checked again until one is accepted, so h "2,9"
									// with 9 not unlocked gives humans[1] and a random substitute.
									if ((nhm+1 == 8) || (nhm+1 == 9) || (nhm+1 == 10) || (nhm+1 == 11) || (nhm+1 == 15))
									{
										
										int gid_store = (nhm + 1) + 2000;

										if (PlayerPrefs.GetInt(gid_store.ToString() + "_locked") == 1)
										{
											
											_wave.humans[cw] = humans[nhm];
											cw++;
											find = true;
										}
										
										else
										{
											
											nhm = UnityEngine.Random.Range(0,humans.Length);
											
											
										}

									}
									else 
									{

										_wave.humans[cw] = humans[nhm];
										cw++;
										find = true;

									}

								}
								

							}
							
						}
						if (count_humans == 0)
						{
							
							// A single value starting with 0 means every human in cache order,
							// with the same unlock substitution; any other value picks that one
							// human, so "12" gives humans[11].
							if (int.Parse(h[0].ToString()) == 0)
							{
								
								int cw = 0;
								
								_wave.humans = new GameObject[humans.Length];
								
								for (int i =1; i< humans.Length+1;i++)
								{
									
									int nhm = (i-1);
									
									bool find = false;
									while (find == false)
									{
										
										if ((nhm+1 == 8) || (nhm+1 == 9) || (nhm+1 == 10) || (nhm+1 == 11) || (nhm+1 == 15))
										{
											
											int gid_store = (nhm + 1) + 2000;
											
											if (PlayerPrefs.GetInt(gid_store.ToString() + "_locked") == 1)
											{
												
												_wave.humans[cw] = humans[nhm];
												cw++;
												find = true;
											}
											
											else
											{
												
												nhm = UnityEngine.Random.Range(0,humans.Length);
												
												
											}
											
										}
										else 
										{
											
											_wave.humans[cw] = humans[nhm];
											cw++;
											find = true;
											
										}
										
									}
						
								}
								
							}
							else
							{
								_wave.humans = new GameObject[1];
								_wave.humans[0] = humans[int.Parse(h) - 1];
								
							}
							
						}


					}
				
				}
			}


		}



	}
	/// <summary>
	/// Applies the same parsing as LoadLevelxml to the downloaded text. The yield waits for the
	/// download, and on an error nothing is added. Its wave count overwrites game.waves again,
	/// while the components built from the asset stay on the object.
	/// </summary>
	IEnumerator loadurl(string url)
	{

		WWW w = new WWW(url);
		
		yield return w;

		if (w.error == null)
		{

			XmlDocument document = new XmlDocument();
			document.XmlResolver = null;
			
			document.LoadXml(w.text);
			
			int count = document.GetElementsByTagName("wave").Count;
			
			XmlTextReader reader = new XmlTextReader(new StringReader(w.text));
			reader.XmlResolver = null;
			
			if (count > 0)
			{
				
				game.waves = count;
				
				while (reader.Read()) 
				{
					
					if (reader.Name == "wave")
					{
						
						int id = int.Parse(reader.GetAttribute("id"));
						
						float mspeed = float.Parse(reader.GetAttribute("multspeed"), CultureInfo.InvariantCulture);
						
						int ch = int.Parse(reader.GetAttribute("ch"));
						
						float d_min = float.Parse(reader.GetAttribute("dmin"), CultureInfo.InvariantCulture);
						float d_max = float.Parse(reader.GetAttribute("dmax"), CultureInfo.InvariantCulture);
						
						string h = reader.GetAttribute("h");
						
						wave _wave = gameObject.AddComponent<wave>();
						
						_wave.num_wave = id;
						_wave.count_humans = ch;
						_wave.density_min = d_min;
						_wave.density_max = d_max;
						_wave.multspeed = mspeed;
						_wave.wave_info = waves_info;
						
						int count_humans = h.Count(f => f == ',');
						
						
						if (count_humans > 0)
						{
							
							
							_wave.humans = new GameObject[(count_humans+1)];
							
							string[] values = h.Split(',');
							
							int cw = 0;
							foreach (string vl in values)
							{

								int nhm = (int.Parse(vl)-1);
								
								bool find = false;
								while (find == false)
								{
									
									if ((nhm+1 == 8) || (nhm+1 == 9) || (nhm+1 == 10) || (nhm+1 == 11) || (nhm+1 == 15))
									{
										
										int gid_store = (nhm + 1) + 2000;
										
										if (PlayerPrefs.GetInt(gid_store.ToString() + "_locked") == 1)
										{
											
											_wave.humans[cw] = humans[nhm];
											cw++;
											find = true;
										}
										
										else
										{
											
											nhm = UnityEngine.Random.Range(0,humans.Length);
											
											
										}
										
									}
									else 
									{
										
										_wave.humans[cw] = humans[nhm];
										cw++;
										find = true;
										
									}
									
								}

								


							}
							
						}
						
						if (count_humans == 0)
						{
							
							if (int.Parse(h[0].ToString()) == 0)
							{
								
								int cw = 0;
								
								_wave.humans = new GameObject[humans.Length];
								
								for (int i =1; i< humans.Length+1;i++)
								{
									
									int nhm = (i-1);
									
									bool find = false;
									while (find == false)
									{
										
										if ((nhm+1 == 8) || (nhm+1 == 9) || (nhm+1 == 10) || (nhm+1 == 11) || (nhm+1 == 15))
										{
											
											int gid_store = (nhm + 1) + 2000;
											
											if (PlayerPrefs.GetInt(gid_store.ToString() + "_locked") == 1)
											{
												
												_wave.humans[cw] = humans[nhm];
												cw++;
												find = true;
											}
											
											else
											{
												
												nhm = UnityEngine.Random.Range(0,humans.Length);
												
												
											}
											
										}
										else 
										{
											
											_wave.humans[cw] = humans[nhm];
											cw++;
											find = true;
											
										}
										
									}
									
								}
								
							}
							else
							{
								_wave.humans = new GameObject[1];
								_wave.humans[0] = humans[int.Parse(h) - 1];
								
							}
							
						}
						
					}
					
				}
			}
			
			

		}

	}


}
