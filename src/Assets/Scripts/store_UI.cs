/*
 * One store card for a car or character that can be unlocked and upgraded. Start loads its lock
 * state and level from PlayerPrefs under an id offset by category. Update redraws the sockets,
 * price and button, and buys when the button is clicked. A purchase takes price[pos] from the
 * global coins, saves the level and coins, and either unlocks the item or raises its level. unlock
 * does the same for free.
 */
using UnityEngine;


public class store_UI : MonoBehaviour
{
    public int id;
    public int[] price;
    public bool car, human;

    public bool islocked;
    public bool locked;

    public bool noupgrade;

    public Sprite empty, full, maxbut;
    public TextMesh price_text;
    public SpriteRenderer[] sockets;
    public int maxpos;
    public int pos;
    public GameObject button, glock;
    public AudioClip aclick, cash;

    // Use this for initialization
    void Start()
    {
        // Cars use ids from 1000 and characters from 2000, so their keys never collide; spawn_car
        // reads the car keys.
        if (car)
        {
            id = 1000 + id;
        }
        if (human)
        {
            id = 2000 + id;
        }

        locked = true;
        pos = PlayerPrefs.GetInt(id + "_pos");
        // A stored 1 means unlocked; a missing key reads 0 and leaves the item locked.
        if (PlayerPrefs.GetInt(id + "_locked") == 0)
        {
            locked = true;
        }
        else
        {
            locked = false;
        }
        // Cards not marked lockable are always unlocked and start at level 1 at least.
        if (!islocked)
        {
            locked = false;
            if (pos == 0)
                pos = 1;
        }

        if (!locked)
        {
            glock.SetActive(false);
        }

        if (pos >= maxpos)
        {
            price_text.text = "max";
        }
    }

    // Update is called once per frame
    void Update()
    {
        int i = 0;
        foreach (SpriteRenderer ss in sockets)
        {
            ss.sprite = empty;
        }
        foreach (SpriteRenderer s in sockets)
        {
            // pos counts from 1, so pos - 1 sockets are filled; e.g. pos 3 fills the first two.
            if (i < pos - 1)
            {
                s.sprite = full;
            }
            i++;
        }
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector3.forward);

            if (hit.collider != null)
                if (hit.collider.gameObject == button)
                {
                    if (pos < maxpos)
                    {
                        if (game.sound)
                            AudioSource.PlayClipAtPoint(aclick, Vector3.zero);

                        // price is indexed by the current level. A locked item at pos 0 costs
                        // price[0] to unlock; at pos 1 the next upgrade costs price[1].
                        if (price[pos] <= game.moneyc)
                        {
                            button.GetComponent<Animator>().SetTrigger("on");
                            if (locked)
                            {
                                glock.GetComponent<Animator>().SetTrigger("on");
                                locked = false;
                                PlayerPrefs.SetInt(id + "_locked", 1);
                                // The first purchase both unlocks and raises the level; the saved
                                // level is pos + 1, written before pos is incremented so both
                                // agree.
                                PlayerPrefs.SetInt(id + "_pos", pos + 1);
                                game.moneyc = game.moneyc - price[pos];
                                PlayerPrefs.SetInt("moneyc", game.moneyc);
                                pos++;
                                if (game.sound)
                                    AudioSource.PlayClipAtPoint(cash, Vector3.zero, 0.5f);

                                if (car)
                                {
                                    game.cga.analytics.TrackEvent("Store", "unlock - car", "id - " + id, 1);
                                }
                                if (human)
                                {
                                    game.cga.analytics.TrackEvent("Store", "unlock - pers", "id - " + id, 1);
                                }
                            }

                            else
                            {
                                PlayerPrefs.SetInt(id + "_pos", pos + 1);
                                game.moneyc = game.moneyc - price[pos];
                                PlayerPrefs.SetInt("moneyc", game.moneyc);
                                pos++;
                                if (game.sound)
                                    AudioSource.PlayClipAtPoint(cash, Vector3.zero, 0.5f);

                                if (human)
                                {
                                    game.cga.analytics.TrackEvent("Store", "cash - car", "id - " + id + "; proc - " + pos, 1);
                                }


                            }
                        }
                        else
                        {
                            if (pos < maxpos)
                                button.GetComponent<Animator>().SetTrigger("error");
                        }

                    }
                }
        }
        // Shows the next level's price; at or past maxpos, pos is clamped and the button gets the
        // max sprite.
        if (pos < maxpos)
        {
            price_text.text = price[pos] + "";
        }
        if (pos >= maxpos)
        {
            pos = maxpos;
            price_text.text = "max";
            button.GetComponent<SpriteRenderer>().sprite = maxbut;
        }

        // Cards without upgrades hide every socket and, once unlocked, show bought instead of a
        // price.
        if (noupgrade)
        {
            foreach (SpriteRenderer ss in sockets)
            {
                ss.sprite = null;
            }
        }


        if (!locked && noupgrade)
        {
            price_text.text = "bought";
            button.GetComponent<SpriteRenderer>().sprite = maxbut;
        }
    }
    /// <summary>
    /// Free unlock used for gifts: it does the locked purchase steps without taking coins, and does
    /// nothing if the item is already unlocked.
    /// </summary>
    public void unlock()
    {
        if (locked)
        {
            glock.GetComponent<Animator>().SetTrigger("on");
            locked = false;
            PlayerPrefs.SetInt(id + "_locked", 1);
            PlayerPrefs.SetInt(id + "_pos", pos + 1);
            pos++;
            if (game.sound)
                AudioSource.PlayClipAtPoint(cash, Vector3.zero, 0.5f);
            if (car)
            {
                game.cga.analytics.TrackEvent("Store", "Gift - unlock - car", "id - " + id, 1);
            }
            if (human)
            {
                game.cga.analytics.TrackEvent("Store", "Gift - unlock - pers", "id - " + id, 1);
            }
        }
    }
}
