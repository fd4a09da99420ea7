/*
 * Runs one traffic wave when the global wave counter equals num_wave. After a short delay it shows
 * a banner, awards points and activates the wave. While active, it pushes its traffic settings
 * into global state and releases characters onto random ways one at a time. When all are released
 * and every way count is zero, it advances the counter and loads the finish scene after the last
 * wave.
 */
using UnityEngine;

public class wave : MonoBehaviour
{
    [Tooltip("Номер волны")]
    public int num_wave;
    [Tooltip("Кол-во персонажей")]
    public int count_humans;
    [Tooltip("Плотность трафика")]
    public float density_min;
    public float density_max;
    [Tooltip("Ускорение машин")]
    public float multspeed;
    [Tooltip("Рандомные персонажи")]
    public GameObject[] humans;
    main control;
    int current_human;
    float a;
    float old_time;
    float wtime;
    bool waveactive;
    GameObject text;
    public GameObject wave_info;
    bool createinfo;
    // Use this for initialization
    void Start()
    {
        control = GetComponent<main>();
    }

    // Update is called once per frame
    void Update()
    {
        if (num_wave == game.current_wave)
        {
            // A wtime of 0 means not yet scheduled; the wave starts 3 seconds after it first
            // becomes current.
            if (wtime == 0)
                wtime = Time.time + 3;
            // The banner appears once, 2 seconds before the start, with a 1-based wave number;
            // num_wave * 10 points are added, so wave 0 gives none.
            if ((wtime - Time.time) < 2 && !createinfo)
            {
                createinfo = true;
                GameObject obj = Instantiate(wave_info, new Vector3(-50, -50), new Quaternion());
                foreach (Transform tr in obj.transform)
                {
                    if (tr.GetComponent<TextMesh>() != null)
                    {
                        tr.GetComponent<TextMesh>().text = (num_wave + 1).ToString();
                    }
                }
                Destroy(obj, 3f);
                game.score = game.score + (num_wave * 10);
            }
            if (Time.time > wtime)
            {
                waveactive = true;
                game.waveactive = true;
            }
        }

        if (waveactive)
        {
            game.multspeed = multspeed;
            game.density_max = density_max;
            game.density_min = density_min;
            int current_way = Random.Range(0, game.ways);
            // A character goes only onto a way holding one or fewer, while count_humans is not
            // reached and at most once a second; an unsuitable random pick just waits for a later
            // frame.
            if (game.way[current_way] <= 1 && current_human < count_humans && Time.time > old_time)
            {
                GameObject ch = Instantiate(humans[Random.Range(0, humans.Length)], control.way[current_way].transform.position, new Quaternion());
                ch.GetComponent<human_control>().way = current_way;
                ch.transform.localScale = ch.transform.localScale * control.human_scale;
                // game.way counts the characters on each way; the wave can end only once all
                // counts are back to zero.
                game.way[current_way]++;
                current_human++;
                old_time = Time.time + 1;
            }
            int s = 0;
            for (int i = 0; i < game.ways; i++)
            {
                s = s + game.way[i];
            }
            if (current_human >= count_humans && s == 0)
            {
                // Finishing wave index 5 sets the rateme preference to 2.
                if (game.current_wave == 5)
                    PlayerPrefs.SetInt("rateme", 2);
                game.current_wave = game.current_wave + 1;
                waveactive = false;
                game.waveactive = false;
                // Reaching game.waves marks the level finished and loads the acv_finish scene.
                if (game.current_wave >= game.waves)
                {
                    game.flevel = 1;
                    Application.LoadLevel("acv_finish");
                }
            }

        }
    }
}
