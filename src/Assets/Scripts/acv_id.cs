using UnityEngine;

public class acv_id : MonoBehaviour {
	
	public Sprite ico;
	public string text;
	public string dis;
	public float t;
	public int finished;
	public SpriteRenderer ok;
	public Sprite cross;
	
	public GameObject card;
	public SpriteRenderer icon;
	public TextMesh ttext;
	public TextMesh tdis;
	
	// Use this for initialization
	void Start () {
		// The card stays hidden until t runs out; the spawner staggers t by 0.7 s per card.
		card.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		t-=Time.deltaTime;
		
		if (t<=0)
		{
			card.SetActive(true);
			icon.sprite = ico;
			ttext.text = text;
			tdis.text = dis;
			// The ok mark shows only when finished is 1.
			ok.gameObject.SetActive(finished==1);
		}
	}
}
