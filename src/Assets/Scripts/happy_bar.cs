using UnityEngine;

public class happy_bar : MonoBehaviour {
	public Sprite off;
	public Sprite on;
	
	public int current;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// A segment lights once the bar reaches its threshold. For example, with happybar 3,
		// segments with current 1 to 3 are on.
		if (game.happybar>=current)
		{
			GetComponent<SpriteRenderer>().sprite = on;
		}
		else
		{
			GetComponent<SpriteRenderer>().sprite = off;
		}
	}
}
