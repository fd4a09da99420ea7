/*
 * Level-select button: clicking its collider stores the configured level name in the global game
 * state, then loads the configured scene.
 */
using UnityEngine;

public class select_level : MonoBehaviour
{
    public string level;
    public string scene;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit2D hit = Physics2D.Raycast(worldPoint, Vector3.forward);
            if (hit.collider != null)
                if (hit.collider.gameObject == this.gameObject)
                {
                    // Set before the load so the next scene can read the chosen level.
                    game.level = level;
                    Application.LoadLevel(scene);
                }
        }
    }
}
