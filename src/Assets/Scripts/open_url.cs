using UnityEngine;

public class open_url : MonoBehaviour {
	
	public string url;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Only a click landing on this object's own collider opens the URL.
		Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (Input.GetMouseButtonDown(0))
		{
			RaycastHit2D hit = Physics2D.Raycast(mouse, Vector3.forward);
			if (hit.collider!=null)
			{
				if (hit.collider.gameObject==gameObject)
				{
					Application.OpenURL(url);
				}
			}
		}
	}
}
