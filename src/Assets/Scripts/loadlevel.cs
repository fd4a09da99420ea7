using UnityEngine;

public class loadlevel : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
		Vector3 posclick = Camera.main.ScreenToWorldPoint(Input.mousePosition);

		if (Input.GetMouseButtonDown(0))
		{
			
			RaycastHit2D ray = Physics2D.Raycast(posclick, Vector3.forward);
			
			if ((ray.collider!=null) && (ray.collider.gameObject == gameObject))
			{

				// Loads the scene whose name is stored in game.level.
				Application.LoadLevel(game.level);
			}
		}

	}
}
