/*
 * Counts a timer down while tinting the sprite along a gradient, then fades and shrinks the
 * object, sends nulltemperature to par and destroys itself.
 */
using UnityEngine;

public class colors : MonoBehaviour {
	
	public Gradient c;
	float alfa = 255;
	public GameObject par;

	float max;
	Vector3 scale;
	// Use this for initialization
	void Start () {
		max = t;
		scale = transform.localScale;
	}
	
	public float t = 5;
	// Update is called once per frame
	void Update () {
		t-=1f*Time.deltaTime;
		
		if (t<0) t = 0;
			
		if (t>0)
		{
			// The gradient position runs from 0 to 1 as t falls. With max 5, t = 2.5 gives 0.5.
			GetComponent<SpriteRenderer>().color = c.Evaluate ((1f-t/max));
		}
		
		if (t==0)
		{
			Color32 co = GetComponent<SpriteRenderer>().color;
			// Alpha falls by 100 per second from 255, and scale shrinks in the same proportion.
			alfa-=100*Time.deltaTime;
			
			GetComponent<SpriteRenderer>().color = new Color32(co.r,co.g,co.b,(byte)alfa);
			transform.localScale = new Vector3(alfa*scale.x/255,alfa*scale.y/255,alfa*scale.z/255);
		}
		
		if (alfa<=0)
		{
			par.SendMessage("nulltemperature");
			DestroyObject(gameObject);
		}
	}
}
