/*
 * Shows the gift button from the PlayerPrefs gift value: 0 locked, 1 claimable, 2 claimed. The
 * value is re-read every frame, so a change made elsewhere shows up at once. A click while the
 * value is 1 grants 5000 money, saves 2 and plays the effects.
 */
using UnityEngine;

public class gift_ui : MonoBehaviour {
	public GameObject button;
	public TextMesh but_title;
	public Sprite spactive;
	public Sprite noactive;
	
	public string pre_get_plus;
	public string get_plus;
	public string recd_plus;
	public Animator locked;
	
	public AudioClip aclick;
	
	public int state;
	
	public Animator fx;
	// Use this for initialization
	void Start () {
		state = PlayerPrefs.GetInt("gift");
		if (state == 0)
		{
			but_title.text = pre_get_plus;
			button.GetComponent<SpriteRenderer>().sprite = noactive;
		}
		if (state == 1)
		{
			but_title.text = get_plus;
		}
		if (state == 2)
		{
			but_title.text = recd_plus;
			button.GetComponent<SpriteRenderer>().sprite = noactive;
			locked.gameObject.SetActive(false);
			// An already claimed gift removes the whole panel.
			DestroyObject (gameObject);
		}
	}
	
	// Update is called once per frame
	void Update () {
		state = PlayerPrefs.GetInt("gift");
		if (state == 1)
		{
			button.GetComponent<SpriteRenderer>().sprite = spactive;
			but_title.text = get_plus;
		}
		if (state == 2)
		{
			but_title.text = recd_plus;
			button.GetComponent<SpriteRenderer>().sprite = noactive;
			locked.gameObject.SetActive(false);
			DestroyObject (gameObject);
		}
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);
			if (hit.collider!=null)
			{
				
				// Clicks only count while the gift is claimable.
				if (hit.collider.gameObject==button&&state == 1)
				{
					// The value is saved before the triggers fire. Next frame the state 2 branch
					// destroys this object.
					PlayerPrefs.SetInt("gift",2);
					state = 2;
					locked.SetTrigger("on");
					but_title.text = recd_plus;
					button.GetComponent<SpriteRenderer>().sprite = noactive;
					AudioSource.PlayClipAtPoint (aclick, Vector3.zero);
					game.moneyc+=5000;
					PlayerPrefs.SetInt("moneyc",game.moneyc);
					
					fx.SetTrigger("on");
				}
			}
		}
	}
}
