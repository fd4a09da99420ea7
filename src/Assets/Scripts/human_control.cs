/*
 * Moves one walker up its lane and decides each frame whether it runs, waits at a stop collider or
 * waits behind another walker, using short upward raycasts from its shadow. A left click on the
 * walker releases it, unless a car is within 2 units ahead. Reaching an end_human collider pays
 * its score into the static game state, calls game.combo and removes the walker; die removes it
 * with a blood effect instead. Both paths lower the lane's count in game.way. Some walkers also
 * carry a temperature object, or a heart that flies off toward the score heart near the end.
 */
using UnityEngine;

public class human_control : MonoBehaviour {
	
	public int score;
	public float speed;
	/// <summary>
	/// 0 runs at temp_speed, 1 waits after touching a new stop collider, and 2 waits while another
	/// walker's shadow is within 1.5 units ahead.
	/// </summary>
	public int state;
	public Animator anim;
	public GameObject ganim;
	public GameObject shadow;
	RaycastHit2D hit;
	
	bool stop;
	
	int hash;
	/// <summary>
	/// Instance id of the last stop collider obeyed, so the same stop does not halt the walker
	/// again after a click has released it.
	/// </summary>
	int old_hash;
	
	/// <summary>
	/// Speed actually used for movement: it drops to a slower walker's speed while following it and
	/// returns to speed when the way ahead clears.
	/// </summary>
	float temp_speed;
	
	/// <summary>
	/// Lane index into game.way, the per-lane walker counter.
	/// </summary>
	public int way;
	
	public GameObject temperature;
	
	public bool oldman;

	public GameObject heart;
	public GameObject heart_point;

	GameObject human_heart;

	public int id_store;
	public bool instore;

	public GameObject blood;

	// Use this for initialization
	void Start () {

		anim = ganim.GetComponent<Animator>();

		// Walkers shown in the store stand still and carry neither a temperature object nor a
		// heart.
		if (instore == false)
		{

			temp_speed = speed;
			
			// The integer Random.Range excludes its upper bound, so this is a 1 in 10 chance;
			// every other walker loses its temperature object.
			if (UnityEngine.Random.Range(0,10) == 0)
			{

				temperature.GetComponent<colors>().par = this.gameObject;
				temperature.GetComponent<colors>().t = UnityEngine.Random.Range(10f,30f);

			}
			
			else
			{

				Destroy(temperature);
				temperature = null;

			}

			// A separate 1 in 10 chance of a heart that follows heart_point.
			if (UnityEngine.Random.Range(0,10) == 0)
			{
					
					GameObject newhrt = Instantiate(heart,this.heart_point.transform.position,new Quaternion());
					newhrt.GetComponent<human_heart>().target = heart_point;
					human_heart = newhrt;
			}

		}
		else{
			
			speed = 0;
			
			Destroy(temperature);
			
			temperature = null;
			
			Destroy(human_heart);

			human_heart = null;
			
		}
		
		// The upgrade level is read from key id_store+2000 plus "_pos". For id_store 3 the key is
		// "2003_pos", and a stored 3 gives count 2, so speed is multiplied by 1.2. A missing key,
		// or a value above 5, leaves speed unchanged.
		int	id_store_local = id_store + 2000;

		int count = PlayerPrefs.GetInt(id_store_local.ToString() + "_pos");

		if (count > 0)
		{

			// temp_speed was copied before this multiplier; Update raises it to speed once nothing
			// is ahead.
			count = count - 1;

			if (count == 0)
			{
				speed = speed * 1.05f;
			}
			else if (count == 1)
			{
				speed = speed * 1.1f;
			}
			else if (count == 2)
			{
				speed = speed * 1.2f;
			}
			else if (count == 3)
			{
				speed = speed * 1.25f;
			}
			else if (count == 4)
			{
				speed = speed * 1.3f;
			}

		}

		// Each walker's score is doubled once at spawn.
		score = score * 2;

	}

	public void nulltemperature()
	{

		temperature = null;

	}

	/// <summary>
	/// Removes the walker, frees its slot in the lane count and leaves blood at pos.
	/// </summary>
	public void die(Vector2 pos)
	{

		game.way[way] = game.way[way] - 1;

		Instantiate(blood,pos, new Quaternion());

		DestroyObject(gameObject);
		

	}
	
	/// <summary>
	/// Drops only the heart: it fires the heart's die trigger and destroys it after 0.3 seconds,
	/// while the walker itself stays.
	/// </summary>
	public void car()
	{

		if (human_heart!=null)
		{

			human_heart.GetComponent<Animator>().SetTrigger("die");

			Destroy(human_heart,0.3f);

			human_heart = null;
		}
		

	}

	// Update is called once per frame
	void Update () {

		// Shadows lower on screen get a larger sorting order, so walkers nearer the bottom draw in
		// front.
		ganim.GetComponent<SpriteRenderer>().sortingOrder = (int)(Screen.height - Camera.main.WorldToScreenPoint(shadow.transform.position).y);

		if (state == 0)
		{
			
			anim.SetTrigger("run");
			
			transform.position = new Vector2 (transform.position.x, transform.position.y + temp_speed * Time.deltaTime);

		}
		if ((state == 1) || (state == 2))
		{
			
			anim.SetTrigger("idle");

		}

		// Contacts within 0.1 units ahead of the shadow: stop lines and the lane end.
		RaycastHit2D[] hit = Physics2D.RaycastAll(shadow.transform.position, Vector2.up, 0.1f);

		foreach(RaycastHit2D hh in hit)
		{

			if (hh.collider!=null)
			{
				if (hh.collider.tag == "stop")
				{
					
					hash = hh.collider.GetInstanceID();
					
					// A new stop halts only a walker that is not already waiting behind another;
					// one in state 2 keeps that state.
					if ((old_hash!=hash) && (state!=2))
					{
					state = 1;
						
					old_hash = hash;
						
					temp_speed = speed;

					}

				}
				
				if (hh.collider.tag == "end_human")
				{

					// On finishing, the walker frees its lane slot, pays its score and counts
					// toward the current combo; a surviving temperature object adds 10 bonus.
					game.way[way] = game.way[way] - 1;
					game.score = game.score + score;
					game.combo();
					
					if (oldman == true)
					{

						game.count_oldes = game.count_oldes + 1;

					}

					if (temperature!=null)
					{
						
						game.bonus = game.bonus + 10;

					}

					Destroy(gameObject);
					
				}

			}

		}

		bool col = false;
		
		// Another walker's shadow within 1.5 units ahead puts this walker into waiting; the parent
		// check skips its own shadow.
		hit = Physics2D.RaycastAll(shadow.transform.position, Vector2.up,1.5f);

		foreach(RaycastHit2D hh in hit)
		{
			
			if ((hh.collider!=null) && (hh.collider.tag == "human_shadow") && (hh.collider.gameObject.transform.parent.gameObject!=gameObject)) 
			{
				state = 2 ;	
				
				col = true;

			}

		}

		// When the lane end is within 3 units, the heart is sent off toward the score heart and
		// released.
		hit = Physics2D.RaycastAll(shadow.transform.position, Vector2.up, 3f);


		foreach(RaycastHit2D hh in hit)
		{
			if ((hh.collider!=null) && (hh.collider.tag == "end_human") && (human_heart != null))
			{
				human_heart.SendMessage("destr");
				human_heart = null;

			}
		}



		bool car_flag = false;

		// Within 2 units, any car blocks the click release, and a slower running walker ahead sets
		// temp_speed to that walker's speed, so this one follows instead of overtaking.
		hit = Physics2D.RaycastAll(shadow.transform.position, Vector2.up, 2f);

		foreach(RaycastHit2D hh in hit)
		{

			if (hh.collider!=null)
			{

				if (hh.collider.tag == "car")
				{					
					car_flag = true;					
				}
				if ((hh.collider.tag == "human_shadow") && (hh.collider.gameObject.transform.parent.gameObject!=gameObject) && (state == 0) && (hh.collider.gameObject.transform.parent.gameObject.GetComponent<human_control>().speed < speed))
				{

					temp_speed = hh.collider.gameObject.transform.parent.gameObject.GetComponent<human_control>().speed;
					
					col = true;

				}
			}

		}

		// With nothing within 1.5 or 2 units ahead, a blocked walker starts running again and a
		// slowed one returns to full speed.
		if ((col == false) && (state == 2))
		{

			state = 0;

		}
		if ((col == false) && (state == 0) && (speed > temp_speed))
		{

			temp_speed = speed;

		}
		
		hit = Physics2D.RaycastAll(shadow.transform.position, Vector2.up,2f);

		foreach(RaycastHit2D hh in hit)
		{
			
			if (hh.collider!=null)
			{
				
				if (hh.collider.tag == "car")
				{					
					car_flag = true;				
				}
				if ((hh.collider.tag == "human_shadow") && (hh.collider.gameObject.transform.parent.gameObject!=gameObject) && (state == 0) && (hh.collider.gameObject.transform.parent.gameObject.GetComponent<human_control>().speed < speed))
				{
					
					temp_speed = hh.collider.gameObject.transform.parent.gameObject.GetComponent<human_control>().speed;
					
					col = true;
					
				}
			}
			
		}
		
		// A click on the walker sets it running at full speed again, even from a stop; the click
		// is ignored while a car is within 2 units ahead.
		if (Input.GetMouseButtonDown(0)) 
		{
			
			if (!car_flag)
			{
												
				RaycastHit2D[] ray = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);

				foreach(RaycastHit2D hh in ray)
				{
					
					if ((hh.collider!=null) && (hh.collider.gameObject == gameObject))
					{

						state = 0;

						temp_speed = speed;

					}
				}
				
			}
			

			
		}
		
		
		
	}
}
