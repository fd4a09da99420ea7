/*
 * Lays the store cards out in a horizontal row at Start, then lets the player drag the main camera
 * sideways across them, clamped between x 0 and the end of the row.
 */
using UnityEngine;

public class store_sort_cards : MonoBehaviour
{
    public float offsetx, paddingx;
    public GameObject[] cards;
    public float max;
    public Vector3 old_mouse;
    // Use this for initialization
    void Start()
    {
        int i = 0;
        foreach (GameObject c in cards)
        {
            c.transform.position = new Vector3(paddingx + (i * offsetx), c.transform.position.y);
            i++;
        }
        // max lies one offset past the last card; e.g. 4 cards, padding 1, offset 3 put cards at
        // 1, 4, 7, 10 and max at 13.
        max = paddingx + (i * offsetx);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButton(0))
        {
            // Vector3.zero means no drag is in progress; it is reset whenever the button is up.
            if (old_mouse == Vector3.zero)
            {
                old_mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            }
            Vector3 new_mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameObject cam = Camera.main.gameObject;
            // Moves the camera against the cursor's world delta so the cards follow the drag; y is
            // forced to 0.
            cam.transform.position = new Vector3(cam.transform.position.x + (old_mouse.x - new_mouse.x), 0, cam.transform.position.z);
            if (cam.transform.position.x < 0)
            {
                cam.transform.position = new Vector3(0, 0, cam.transform.position.z);
            }
            if (cam.transform.position.x > max)
            {
                cam.transform.position = new Vector3(max, 0, cam.transform.position.z);
            }

        }
        if (!Input.GetMouseButton(0))
        {
            old_mouse = Vector3.zero;
        }
    }
}
