/*
 * Records and returns to a scene. An instance with button off stores the loaded scene's name on
 * start. One with button on loads that stored scene when its collider is clicked.
 */
using UnityEngine;

public class scenereturn : MonoBehaviour
{
    public bool button;
    // Use this for initialization
    void Start()
    {
        if (!button)
            game.revert_scene = Application.loadedLevelName;
    }
    // Update is called once per frame
    void Update()
    {
        if (button)
        {
            Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (Input.GetMouseButtonDown(0))
            {
                RaycastHit2D hit = Physics2D.Raycast(worldPoint, Vector3.forward);
                if (hit.collider != null)
                    if (hit.collider.gameObject == this.gameObject)
                    {
                        // Loads whichever scene name was stored last, kept in global state across
                        // scene loads.
                        Application.LoadLevel(game.revert_scene);
                    }
            }
        }
    }
}
