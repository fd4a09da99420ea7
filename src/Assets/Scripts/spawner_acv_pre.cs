/*
 * Loads achievements from an XML asset and takes each finished flag from PlayerPrefs. The flags
 * choose what Start shows. With chek it tests and saves the three tracked entries. With all it
 * lists every entry, and dragging then scrolls the camera. With none of the flags it picks the
 * first three unfinished entries and stores them in game.id1 to game.id3. With ingame, Update
 * rechecks the tracked entries every frame and shows a popup when one is met.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public class spawner_acv_pre : MonoBehaviour {
	public GameObject pre_acv;
	public float offsety;
	public float ny;
	public Sprite[] sp_acv;
	public TextAsset file_xml;
	
	/// <summary>
	/// type picks the counter that is tested against value: 0 needs flevel 1, then 1 count_oldes, 2
	/// happy, 3 x3, 4 x4, 5 score, 6 current_wave. ico_number indexes sp_acv.
	/// </summary>
	public struct acvs
	{
		public int id;
		public int type;
		public int value;
		public string dis;
		public string text;
		public int ico_number;
		public int finished;
		public string gsm;
	}
	
	public bool all;
	public bool chek;
	public bool ingame;
	public acvs[] acv;
	void Start () {
		// Wiping first means LoadXML reads every finished flag as 0.
		if (resetsave)
		{
			PlayerPrefs.DeleteAll();
		}
		
		LoadXML();
		
		if (chek)
		{
			int count = 0;
			for (int i=0;i<acv.Length;i++)
			{
				if (i==game.id1||i==game.id2||i==game.id3)
				{
					// Each row steps down by offsety, and its animation delay grows by 0.7 s.
					GameObject ins = Instantiate(pre_acv, new Vector3(0,ny + offsety*count),new Quaternion());
					acv_id a = ins.GetComponent<acv_id>();
					a.ico = sp_acv[acv[i].ico_number];
					a.text = acv[i].text;
					a.dis = acv[i].dis;
					a.t = count*0.7f;
					
					if (acv[i].type==0)
					if (game.flevel==1)
					{
						acv[i].finished = 1;
					}
					
					if (acv[i].type==1)
					if (game.count_oldes>=acv[i].value)
					{
						acv[i].finished = 1;
					}
					
					if (acv[i].type==2)
					if (game.happy>=acv[i].value)
					{
						acv[i].finished = 1;
					}
					
					if (acv[i].type==3)
					if (game.x3>=acv[i].value)
					{
						acv[i].finished = 1;
					}
					
					if (acv[i].type==4)
					if (game.x4>=acv[i].value)
					{
						acv[i].finished = 1;
					}
					
					if (acv[i].type==5)
					if (game.score>=acv[i].value)
					{
						acv[i].finished = 1;
					}
					
					if (acv[i].type==6)
					if (game.current_wave>=acv[i].value)
					{
						acv[i].finished = 1;
					}
					
					
					a.finished = acv[i].finished;
					
					if (acv[i].finished==1)
					{
						PlayerPrefs.SetInt("acv_id"+i.ToString(),1);
					}
					
					// An unfinished entry is still passed on as finished 1, with the ok icon
					// swapped to the cross sprite.
					if (acv[i].finished==0)
					{
						a.finished=1;
						a.ok.gameObject.GetComponent<SpriteRenderer>().sprite = a.cross;
					}
					count++;
					if (count==3) break;
				}
			}
		}
		
		if (!all && !chek&&!ingame)
		{
			int count=0;
			// Resetting to -1 means that with fewer than three unfinished entries, the unused ids
			// match no index.
			game.id1 = -1;
			game.id2 = -1;
			game.id3 = -1;
			for (int i=0;i<acv.Length;i++)
			{
				if (acv[i].finished == 0)
				{
					GameObject ins = Instantiate(pre_acv, new Vector3(0,ny + offsety*count),new Quaternion());
					acv_id a = ins.GetComponent<acv_id>();
					a.ico = sp_acv[acv[i].ico_number];
					a.text = acv[i].text;
					a.dis = acv[i].dis;
					a.t = count*0.7f;
					a.finished = acv[i].finished;
					if (count==0)
					{
						game.id1 = i;
					}
					if (count==1)
					{
						game.id2 = i;
					}
					if (count==2)
					{
						game.id3 = i;
					}
					count++;
					if (count==3) break;
				}
			}
		}
		
		if (all)
		{
			for (int i=0;i<acv.Length;i++)
			{
				GameObject ins = Instantiate(pre_acv, new Vector3(0,ny + offsety*i),new Quaternion());
				acv_id a = ins.GetComponent<acv_id>();
				a.ico = sp_acv[acv[i].ico_number];
				a.text = acv[i].text;
				a.dis = acv[i].dis;
				a.t = i*0.7f;
				a.finished = acv[i].finished;
				// max ends as the last row's y and becomes the camera's limit in Update.
				max = ny + offsety*i;
				print (max);
			}
		}
   
	}
	
	Vector3 old_mouse;
	float max;
	public AudioClip acv_open;
	public bool resetsave;
	void Update () { 
		if (all)
		{
			if (Input.GetMouseButton(0))
			{
				
				// Vector3.zero marks that no drag is in progress, so the first held frame records
				// the press point.
				if (old_mouse==Vector3.zero)
				{
					old_mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				}
				
				Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				GameObject c = Camera.main.gameObject;
				
				// The camera y moves by the gap between the press point and the current pointer
				// and is kept between max and 0.
				c.transform.position = new Vector3(0,c.transform.position.y + (old_mouse.y-mouse.y), c.transform.position.z);
				
				if (c.transform.position.y>0)
				{
					c.transform.position = new Vector3(0, 0, c.transform.position.z);
				}
				
				if (c.transform.position.y<max)
				{
					c.transform.position = new Vector3(0, max, c.transform.position.z);
				}
			}
		
			if (!Input.GetMouseButton(0))
			{
				old_mouse = Vector3.zero;
			}
		}
		
		if (ingame)
		{
			int count = 0;
			for (int i=0;i<acv.Length;i++)
			{
				if (i==game.id1||i==game.id2||i==game.id3)
				{
					// Only unfinished tracked entries are tested. Setting finished in memory makes
					// each popup fire once, and this branch writes nothing to PlayerPrefs.
					if (acv[i].finished == 0)
					{
						if (acv[i].type==0)
						if (game.flevel==1)
						{
							acv[i].finished = 1;
						}
						
						if (acv[i].type==1)
						if (game.count_oldes>=acv[i].value)
						{
							acv[i].finished = 1;
						}
						
						if (acv[i].type==2)
						if (game.happy>=acv[i].value)
						{
							acv[i].finished = 1;
						}
						
						if (acv[i].type==3)
						if (game.x3>=acv[i].value)
						{
							acv[i].finished = 1;
						}
						
						if (acv[i].type==4)
						if (game.x4>=acv[i].value)
						{
							acv[i].finished = 1;
						}
						
						if (acv[i].type==5)
						if (game.score>=acv[i].value)
						{
							acv[i].finished = 1;
						}
						
						if (acv[i].type==6)
						if (game.current_wave>=acv[i].value)
						{
							acv[i].finished = 1;
						}
						
						if (acv[i].finished==1)
						{
							// The popup spawns at x = -20, plays its on animation and is destroyed
							// after 3 s.
							GameObject ins = Instantiate(pre_acv, new Vector3(-20,0),new Quaternion());
							acv_id a = ins.GetComponent<acv_id>();
							a.ico = sp_acv[acv[i].ico_number];
							a.text = acv[i].text;
							a.dis = acv[i].dis;
							a.t = count*0.7f;
							a.finished = acv[i].finished;
							
							
							ins.GetComponent<Animator>().SetTrigger("on");
							Destroy(ins, 3);
							
							if (game.sound)
							{
								AudioSource.PlayClipAtPoint(acv_open, Vector3.zero, 0.5f);
							}
						}
						
						// Only unfinished tracked entries advance count.
						count++;
						if (count==3) break;
					}
				}
			}
		}
	}
	
	void LoadXML()
	{	
		if (file_xml!=null)
		{
			int l;  
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver stops any external entities or DTDs from being fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(file_xml.text);
      
            // The first pass counts acv elements to size the array, and a second reader pass fills
            // it.
            XmlNodeList nodes = xmlDoc.GetElementsByTagName("acv");
            l = nodes.Count;
      
            XmlTextReader r = new XmlTextReader(new StringReader(file_xml.text));
            r.XmlResolver = null;
            
            if (l > 0) {
				
				acv = new acvs[l];
				
                while (r.Read())
                {
                    if (r.Name == "acv")
                    {
						
						// The id attribute is used as the array index, so ids must run from 0 to l
						// - 1. A missing or non-numeric attribute makes int.Parse throw.
						int id = int.Parse(r.GetAttribute("id"));
						int type = int.Parse(r.GetAttribute("type"));
						int ico = int.Parse(r.GetAttribute("ico"));
						int value = int.Parse(r.GetAttribute("value"));
						string dis = r.GetAttribute("d");
						string text = r.GetAttribute("text");
						string gsm = r.GetAttribute("gsm");
						
						acv[id].id = id;
						acv[id].type = type;
						acv[id].ico_number = ico;
						acv[id].value = value;
						acv[id].dis = dis;
						acv[id].text = text;
						acv[id].gsm = gsm;
						// A key that was never saved reads as 0, meaning unfinished.
						acv[id].finished = PlayerPrefs.GetInt("acv_id"+id.ToString());
						
                    }
                }
            }   
		}
	}
	
}
