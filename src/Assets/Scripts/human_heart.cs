/*
 * Moves a heart sprite after its target object and, once destr clears the target, toward the
 * object tagged score_heart. Each frame it steps x and y separately by an amount proportional to
 * the remaining Manhattan distance, so it slows as it closes in. On the way to the score heart its
 * alpha rises from 0. Within 1 unit of it, the heart adds to game.happy and game.happybar, plays
 * sound if enabled and destroys itself.
 */
using UnityEngine;

public class human_heart : MonoBehaviour {

	public GameObject target;
	public GameObject target2;
	public AudioClip sound;

	float c;
	float maxl;

	// Use this for initialization
	void Start () {

		target2 = GameObject.FindGameObjectWithTag("score_heart");
	}
	
	public void destr()
	{
		
		target = null;
		
		// Starting Manhattan distance to the score heart; the fade in Update divides by it.
		maxl = Mathf.Abs(target2.transform.position.x - transform.position.x) + Mathf.Abs(target2.transform.position.y - transform.position.y);
		
	}

	// Update is called once per frame
	void Update () {
	
		if (target!=null)
		{

			float l = Mathf.Abs(target.transform.position.x - transform.position.x) + Mathf.Abs(target.transform.position.y - transform.position.y);

			// Moving at twice the distance per second keeps the heart close behind a moving
			// walker.
			l = l * 2;
			
			if (transform.position.x < target.transform.position.x)
			{
				
				transform.position = new Vector3(transform.position.x + l * Time.deltaTime, transform.position.y);
				
			}
			if (transform.position.x > target.transform.position.x)
			{
				
				transform.position = new Vector3(transform.position.x - l * Time.deltaTime, transform.position.y);
				
			}
			
			if (transform.position.y < target.transform.position.y)
			{
				
				transform.position = new Vector3(transform.position.x, transform.position.y + l * Time.deltaTime);
				
			}
			if (transform.position.y > target.transform.position.y)
			{
				
				transform.position = new Vector3(transform.position.x, transform.position.y - l * Time.deltaTime);
				
			}
		}
		
		if (target == null)
		{

			float l = Mathf.Abs(target2.transform.position.x - transform.position.x) + Mathf.Abs(target2.transform.position.y - transform.position.y);


			if (transform.position.x < target2.transform.position.x)
			{
				
				transform.position = new Vector3(transform.position.x + l * Time.deltaTime, transform.position.y);
				
			}
			if (transform.position.x > target2.transform.position.x)
			{
				
				transform.position = new Vector3(transform.position.x - l * Time.deltaTime, transform.position.y);
				
			}
			
			if (transform.position.y < target2.transform.position.y)
			{
				
				transform.position = new Vector3(transform.position.x, transform.position.y + l * Time.deltaTime);
				
			}
			if (transform.position.y > target2.transform.position.y)
			{
				
				transform.position = new Vector3(transform.position.x, transform.position.y - l * Time.deltaTime);
				
			}



			// Alpha grows as the heart nears the score heart: with maxl 8 and l 6, 255 - 191.25
			// truncates to 63, and at l 2 it gives 191.
			byte cc = (byte)(255 - l * 255 / maxl);

			GetComponent<SpriteRenderer>().color = new Color32(255,255,255,cc);

			// Arrival counts one happy point and one step toward the green phase, which main
			// starts at 10.
			if (l < 1)
			{
				game.happy = game.happy + 1;
				game.happybar = game.happybar + 1;
				if (game.sound == true)
					AudioSource.PlayClipAtPoint(sound, Vector3.zero);
				DestroyObject(gameObject);
			}
		}

	}
	
}
