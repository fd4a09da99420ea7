/*
 * Spawns traffic at one end of a lane. Each frame it casts a short ray along the lane. When no car
 * blocks the spawn point and a wave is active, it lights a warning arrow in the last two seconds
 * before the next spawn, then creates a random car. Car prefabs come from the object tagged
 * cache_res, and spawn intervals come from the global density range.
 */
using UnityEngine;

public class spawn_car : MonoBehaviour
{

    public float scale;
    public float speed_min;
    public float speed_max;
    public bool up, down, left, right;
    public GameObject[] car;
    float old_time;
    public Animator arrow;
    public void GetRandomCar()
    {
        int num = Random.Range(0, car.Length);
        bool s = false;
        while (!s)
        {
            // Indexes 6, 14, 16 and 17 are allowed only once their store item is unlocked,
            // otherwise another index is drawn. The key adds 1 and 1000, matching the store's car
            // ids; e.g. index 6 reads 1007_locked.
            if (num == 6 || num == 14 || num == 16 || num == 17)
            {
                if (PlayerPrefs.GetInt((num + 1 + 1000).ToString() + "_locked") == 1)
                {
                    s = true;
                }
                else
                {
                    num = Random.Range(0, car.Length);
                }
            }
            else
            {
                s = true;
            }
        }


        GameObject par = car[num];
        GameObject g = Instantiate(par, transform.position, new Quaternion());
        control_car c = g.GetComponent<control_car>();
        // Adds a random amount from speed_min to speed_max to the prefab's own speed.
        c.speed += Random.Range(speed_min, speed_max);
        c.state = "run";
        c.up = up;
        c.down = down;
        c.left = left;
        c.right = right;
        g.name = "car";
        if (left)
        {
            g.transform.localScale = g.transform.localScale * scale;
        }
        if (right)
        {
            // Right-moving cars mirror the prefab's scale on x, then apply the spawner's scale.
            g.transform.localScale = new Vector3(par.transform.localScale.x * -1, par.transform.localScale.y, par.transform.localScale.z);
            g.transform.localScale = g.transform.localScale * scale;
        }
    }
    // Use this for initialization
    void Start()
    {
        car = GameObject.FindGameObjectWithTag("cache_res").GetComponent<cache_res>().cars;
        // The first spawn comes 1 to 2 seconds after start.
        old_time = Time.time + Random.Range(1f, 2f);
        if (scale == 0)
        {
            scale = 1;
        }
    }

    // Update is called once per frame
    void Update()
    {


        Vector3 dir = new Vector3();
        if (left)
        {
            dir = Vector3.left;

        }
        if (right)
        {
            dir = Vector3.right;
        }
        bool clearspawn = true;
        RaycastHit2D[] hits;
        // Any car within 3 units along the lane blocks the spawn; the timer is not advanced then,
        // so a spawn that came due fires as soon as the lane clears.
        hits = Physics2D.RaycastAll(transform.position, dir, 3);
        foreach (RaycastHit2D hit in hits)
        {
            if (hit.collider != null)
                if (hit.collider.tag == "car")
                {
                    clearspawn = false;
                }
        }
        if (clearspawn && game.waveactive)
        {
            // The arrow is on while the next spawn is between 0 and 2 seconds away.
            if (old_time - Time.time <= 2 && old_time - Time.time > 0)
            {
                arrow.SetBool("on", true);
            }
            else
            {
                arrow.SetBool("on", false);
            }
            // Game over stops spawning unless God_Mode is set. When both checks pass, the second
            // one sees the advanced timer, so only one car spawns.
            if (Time.time > old_time && !game.gameover)
            {
                old_time = Time.time + Random.Range(game.density_min, game.density_max);
                GetRandomCar();
            }
            if (Time.time > old_time && game.God_Mode)
            {
                old_time = Time.time + Random.Range(game.density_min, game.density_max);
                GetRandomCar();
            }
        }
    }
}
