/*
 * Scales the road ambience with traffic: each frame the volume is set from the number of
 * car-tagged objects, against the volume read at start.
 */
using UnityEngine;

public class fone_road : MonoBehaviour
{
    public float max_volume;
    public float cvolume;
    public AudioSource saudio;
    // Use this for initialization
    void Start()
    {
        saudio = GetComponent<AudioSource>();
        max_volume = saudio.volume;
        if (!game.sound)
            saudio.Stop();
    }

    // Update is called once per frame
    void Update()
    {
        int arrcar = GameObject.FindGameObjectsWithTag("car").Length;
        // Ten cars give full volume, and the floor is 0.1; e.g. 4 cars with a max of 0.8 give
        // 0.32.
        cvolume = arrcar * max_volume / 10;
        if (cvolume < 0.1f)
        {
            cvolume = 0.1f;
        }
        saudio.volume = cvolume;
    }
}
