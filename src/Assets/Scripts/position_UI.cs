/*
 * Pins an object to the left or right screen edge in world space, plus an offset, and also runs in
 * edit mode. Without noupdate it re-snaps every frame; with noupdate it snaps once, on the first
 * Update.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class position_UI : MonoBehaviour
{
    public bool left, right;
    public float offset;
    public bool noupdate;
    bool one_update;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!noupdate)
        {
            // World x of the right screen edge; the left edge is taken as its negative, which
            // holds when the camera is centred at x 0.
            float xCoord = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height)).x;
            if (left)
                transform.position = new Vector3(-xCoord + offset, transform.position.y, transform.position.z);
            if (right)
                transform.position = new Vector3(xCoord + offset, transform.position.y, transform.position.z);
        }
        // one_update stays set afterwards, so later screen changes are not followed.
        if (noupdate && !one_update)
        {
            one_update = true;
            float xCoord = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height)).x;
            if (left)
                transform.position = new Vector3(-xCoord + offset, transform.position.y, transform.position.z);
            if (right)
                transform.position = new Vector3(xCoord + offset, transform.position.y, transform.position.z);
        }
    }
}
