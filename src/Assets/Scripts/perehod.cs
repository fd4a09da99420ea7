/*
 * Fades the sprite colour along a gradient over a timed interval: start(ti) sets the end time ti
 * seconds ahead, and Update samples the gradient until then.
 */
using UnityEngine;

public class perehod : MonoBehaviour
{
    public Gradient p;
    public float ev;
    public float t;
    float max;

    // Use this for initialization
    void Start()
    {

    }
    void start(int ti)
    {
        t = Time.time + ti;
        tstart = true;
        max = ti;
    }

    // Update is called once per frame
    void Update()
    {
        // ev runs from 0 to 1 over the interval; e.g. ti = 2 started at time 10 gives ev = 1 + (11
        // - 12) / 2 = 0.5 at time 11.
        ev = 1 + (Time.time - t) / max;
        if (t > Time.time)
            GetComponent<SpriteRenderer>().color = p.Evaluate(ev);
        if (t < Time.time)
            tstart = false;
    }
    public bool tstart
    {
        get;
        set;
    }
}
