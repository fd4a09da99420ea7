/*
 * Opens the pause menu: a left click on this object's collider plays the click sound when sound is
 * enabled and activates the assigned pause object.
 */
using UnityEngine;

public class open_game_menu : MonoBehaviour
{
    public GameObject pause;
    public AudioClip aclick;
    void Start()
    {

    }

    void Update()
    {
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            // A click that lands on no collider, or on another one, does nothing.
            RaycastHit2D hit = Physics2D.Raycast(worldPoint, Vector3.forward);
            if (hit.collider != null)
                if (hit.collider.gameObject == this.gameObject)
                {
                    if (game.sound)
                        AudioSource.PlayClipAtPoint(aclick, Vector3.zero);
                    pause.SetActive(true);
                }
        }
    }
}
