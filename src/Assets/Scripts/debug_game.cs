using UnityEngine;

public class debug_game : MonoBehaviour {
	
	public int happy;
	public int happy_bar;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// This overwrites the shared values every frame, so inspector edits apply immediately.
		game.happy = happy;
		game.happybar = happy_bar;
	}
}
