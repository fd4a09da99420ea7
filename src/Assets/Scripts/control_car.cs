/*
 * Drives a car along one axis with a string state machine of run, stop, semafor and speed_run.
 * Each frame it raycasts ahead so it queues behind cars or halts at signals. It then sets
 * Rigidbody2D velocity from the state and the direction flags, and turns mouse presses on the car
 * into stop, release or a speed_run swipe. Hitting a car or a human stops it, and hitting a human
 * also sets game over. Touching an end_car collider adds its score and destroys it.
 */
using UnityEngine;

public class control_car : MonoBehaviour {
	
	public Sprite sp_car;
	
	public int size;
	
	public bool run;
	
	public bool up;
	public bool down;
	public bool right;
	public bool left;
	
	public float speed;
	public float speed_run;
	
	/// <summary>
	/// The current speed. It ramps toward speed in run and is copied from the blocking car in stop.
	/// </summary>
	float c_speed;
	
	public string state;
	/// <summary>
	/// Assigned only in the run branch, so it stays Vector3.zero until the car first moves.
	/// </summary>
	Vector3 direction;

	
	float old_time_swype;
	Vector3 old_mouse;
	
	public GameObject explosion;
	public Animator anim;
	
	public GameObject ganim;
	public GameObject shadow;
	public AudioSource aud;
	
	float osy;
	// Use this for initialization
	void Start () {
		anim = ganim.GetComponent<Animator>();
		size = 4;
		// Example: speed 2 at wave 4 gives 2 + 0.5 = 2.5, and a multspeed of 1.2 makes it 3.
		speed = speed+(game.current_wave+1)/10f;
		speed = speed*game.multspeed;
		aud = GetComponent<AudioSource>();
		osy = transform.position.y;
		if (instore) speed = 0;
	}
	
	public int idstore;
	public bool instore;
	
	public int score;
	// Update is called once per frame
	void Update () {
		// A shadow lower on screen gives a higher sorting order, so nearer cars draw on top.
		ganim.GetComponent<SpriteRenderer>().sortingOrder = (int)(Screen.height- Camera.main.WorldToScreenPoint(shadow.transform.position).y);
		// A cast of length size finds whatever is ahead. A car waiting at a signal passes semafor
		// back, and any other car makes this one stop at its speed. Any hit other than itself sets
		// pr.
		RaycastHit2D[] hit = Physics2D.RaycastAll(transform.position, direction, size);
		bool pr = false;
		GameObject gh = null;
		foreach(RaycastHit2D h in hit)
		{
			if (h.collider!=null)
			{
				if (h.collider.gameObject!=gameObject)
				{
					if (h.collider.tag == "car")
					{
						if (h.collider.GetComponent<control_car>().state == "semafor")
						{
							state = "semafor";
						}
						
						if (h.collider.GetComponent<control_car>().state != "semafor")
						{
							state = "stop";
							c_speed = h.collider.GetComponent<control_car>().c_speed;
						}
					}
					
					if (h.collider.tag =="human")
					{
						gh = h.collider.gameObject;
					}
					
					pr = true;
				}
			}
		}
		
		
		
		// A short 0.5 cast catches a signal just in front of the car.
		hit = Physics2D.RaycastAll(transform.position, direction, 0.5f);
		foreach(RaycastHit2D h in hit)
		{
			if (h.collider!=null)
				{
					if (h.collider.gameObject!=gameObject)
					{
						if (h.collider.tag =="semafor")
						{
							state = "semafor";
							Debug.DrawLine(transform.position,h.transform.position);
						}
					}
				}
		}
		
		
		if (state == "run")
		{
			run = true;
			// Adds a tenth of speed per frame, so the car reaches full speed in about ten frames.
			c_speed+= speed/10f;
			if (c_speed>=speed)
				c_speed = speed;
		}
		
		if (state == "semafor")
		{
			// Subtracting the full speed brings the car to 0 in one frame.
			c_speed-=speed;
			if (c_speed<=0)
				c_speed = 0;
		}
		
		if (state == "speed_run")
		{
			run= true;
			c_speed = speed_run;
		}
		
		if (state == "stop")
		{
			run = false;
		}
		
		if (run)
		{
			if (left)
			{
			GetComponent<Rigidbody2D>().velocity = new Vector2(-c_speed,0);
			direction = Vector3.left;
			}
		
			if (right)
			{
			GetComponent<Rigidbody2D>().velocity = new Vector2(c_speed,0);
			direction = Vector3.right;
			}
		
			if (up)
			{
			GetComponent<Rigidbody2D>().velocity = new Vector2(0,c_speed);
			direction = Vector3.up;
			}
		
			if (down)
			{
			GetComponent<Rigidbody2D>().velocity = new Vector2(0,-c_speed);
			
			direction = Vector3.down;
			}
		}
		else
		{
			GetComponent<Rigidbody2D>().velocity = new Vector2(0,0);
		}
		
		transform.position = new Vector3(transform.position.x, osy,0);
		
		// Falls back to run only when nothing is ahead and the player has not set stop or
		// speed_run.
		if (!pr&&state!="stop"&&state!="speed_run")
		state = "run";
		
	{
		
			Vector3 ms = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			RaycastHit2D  hi = Physics2D.Raycast(ms, Vector3.forward);
			
			if (hi.collider!=null)
			if (hi.collider.gameObject == gameObject&&Input.GetMouseButtonDown(0))
			{

				// A press on the car toggles between stop and run and records the time and world
				// point for the swipe test.
				if (state!="stop")
				{
					state = "stop";
					old_time_swype = Time.time;
					old_mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				}
				else
				{
					state = "run";
					old_time_swype = Time.time;
					old_mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				}
			
			}
		
			// Letting go of the button lifts any stop.
			if (!Input.GetMouseButton(0))
			{
				if (state=="stop")
				state = "run";
			}
			
			if (hi.collider!=null)
			if (hi.collider.gameObject == gameObject&&Input.GetMouseButtonDown(0)&&state=="run")
			{

				state = "stop";
				old_mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				c_speed = 0;
			// A human in the cast path gets the car message, and the horn plays if sound is on and
			// it is not already playing.
			if (gh!=null)
			{
				gh.SendMessage("car");
				if (!aud.isPlaying)
				if (game.sound)
					aud.Play();
			}
			}
			
			if (Input.GetMouseButton(0))
			{
			old_mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			
					if (state == "stop")
				if (gh!=null)
			{
				gh.SendMessage("car");
				if (!aud.isPlaying)
				if (game.sound)
					aud.Play();
			}
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				// A press released within 0.2 s counts as a swipe and sets speed_run.
				if (Time.time-old_time_swype<0.2f)
				{
					state = "speed_run";
					if (game.sound)
						aud.Play();
					Vector3 new_mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
					if (left)
					{
						if (new_mouse.x-old_mouse.x<=-2)
						{
							state = "speed_run";
						}
					}
				
					if (right)
					{
						if (new_mouse.x-old_mouse.x>= 2)
						{
							state = "speed_run";
						}
					}
				
					if (up)
					{
						if (Input.mousePosition.y>old_mouse.y)
						{
							state = "speed_run";
						}
					}
				
					if (down)
					{
						if (Input.mousePosition.y<old_mouse.y)
						{
							state = "speed_run";
						}
					}
				}
			}
			if (!Input.GetMouseButton(0))
			{
			// Clears the press time once no button is held, so an old press cannot count as a
			// swipe.
			old_time_swype = 0;
			}
			
			
		}
	}
	
	void OnCollisionEnter2D(Collision2D obj)
	{
		if (obj.collider.tag == "car")
		{
			state = "stop";
			
			print ("наехали на машину");
		}
		
		if (obj.collider.tag == "human")
		{
			state = "stop";
			
			
			// Passes the first contact point to the human's die handler.
			obj.collider.SendMessage("die",obj.contacts[0].point);
			
			game.gameover = true;
			print ("наехали на человека");
		}
		
		if (obj.collider.tag =="end_car")
		{
			game.score+=score;
			DestroyObject(gameObject);
		}
	}
}
