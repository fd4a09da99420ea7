/*
 * A clickable toggle sprite for the sound or music setting. Start shows the on or off sprite from
 * the current global flag. A left click on this object's collider flips the setting through the
 * services object and refreshes the sprite. The services object is looked up by its tag at Start,
 * so one must already exist in the scene.
 */
using UnityEngine;

public class onoffsoundmusic : MonoBehaviour
{
    public Sprite on, off;
    public AudioClip aclick;
    services serv;
    public bool sound;
    public bool music;
    // Use this for initialization
    void Start()
    {
        serv = GameObject.FindGameObjectWithTag("services").GetComponent<services>();

        // Both flags can be set; music is checked second, so its sprite wins.
        if (sound)
        {
            if (game.sound)
                GetComponent<SpriteRenderer>().sprite = on;
            if (!game.sound)
                GetComponent<SpriteRenderer>().sprite = off;
        }
        if (music)
        {
            if (game.music)
                GetComponent<SpriteRenderer>().sprite = on;
            if (!game.music)
                GetComponent<SpriteRenderer>().sprite = off;
        }
    }

    void Update()
    {
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            // Hit test at the cursor; only a hit on this object's own collider counts.
            RaycastHit2D hit = Physics2D.Raycast(worldPoint, Vector3.forward);
            if (hit.collider != null)
                if (hit.collider.gameObject == this.gameObject)
                {
                    if (sound)
                    {
                        serv.OnOffSound();
                        if (game.sound)
                            GetComponent<SpriteRenderer>().sprite = on;
                        if (!game.sound)
                            GetComponent<SpriteRenderer>().sprite = off;

                    }
                    if (music)
                    {
                        serv.OnOffMusic();
                        if (game.music)
                            GetComponent<SpriteRenderer>().sprite = on;
                        if (!game.music)
                            GetComponent<SpriteRenderer>().sprite = off;
                    }
                    // Checked after the toggle, so switching sound on plays the click and
                    // switching it off is silent.
                    if (game.sound)
                        AudioSource.PlayClipAtPoint(aclick, Vector3.zero);
                }
        }
    }
}
