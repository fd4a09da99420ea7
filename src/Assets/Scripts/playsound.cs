using UnityEngine;

public class playsound : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // This checks the setting once, at start, and ignores later toggles.
        if (game.sound)
            GetComponent<AudioSource>().Play();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
