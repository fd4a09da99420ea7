/*
 * Audio, settings and ads hub that survives scene loads. It reads the sound and music flags from
 * PlayerPrefs into the global game state and plays the menu or in-game track. It flips and saves
 * either setting on request and starts ads. Toggle buttons find it by its services tag.
 */
using UnityEngine;


public class services : MonoBehaviour
{
    public AudioClip mainmenu, ingame;
    AudioSource saudio;
    void Awake()
    {
        // Kept alive across scene loads so the music keeps playing between scenes.
        DontDestroyOnLoad(gameObject);

    }
    public CGoogleAnalytics cga;
    // Use this for initialization
    void Start()
    {
        saudio = GetComponent<AudioSource>();
        // An unset key reads 0, so the first launch writes sound and music on and marks the first
        // run as done.
        if (PlayerPrefs.GetInt("first_run") == 0)
        {
            PlayerPrefs.SetInt("sound", 1);
            PlayerPrefs.SetInt("music", 1);
            PlayerPrefs.SetInt("first_run", 1);
        }

        // Stored values other than 0 or 1 leave the global flags unchanged.
        if (PlayerPrefs.GetInt("sound") == 1) game.sound = true;
        if (PlayerPrefs.GetInt("music") == 1) game.music = true;
        if (PlayerPrefs.GetInt("sound") == 0) game.sound = false;
        if (PlayerPrefs.GetInt("music") == 0) game.music = false;
        playmainmenu();
        initads();
        game.cga = cga;
    }

    /// <summary>
    /// Does nothing while music is off, so track changes respect the setting.
    /// </summary>
    public void playmainmenu()
    {
        if (game.music)
        {
            saudio.Stop();
            saudio.clip = mainmenu;
            saudio.Play();
            saudio.volume = 0.5f;
        }
    }
    public void playingame()
    {
        if (game.music)
        {
            saudio.Stop();
            saudio.clip = ingame;
            saudio.Play();
            saudio.volume = 0.15f;
        }
    }
    public void OnOffSound()
    {
        if (game.sound)
        {
            game.sound = false;
            PlayerPrefs.SetInt("sound", 0);
        }
        else
        {
            game.sound = true;
            PlayerPrefs.SetInt("sound", 1);
        }
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Turning music back on always restarts the main menu track, not the in-game one.
    /// </summary>
    public void OnOffMusic()
    {
        if (game.music)
        {
            game.music = false;
            PlayerPrefs.SetInt("music", 0);
            saudio.Stop();
        }
        else
        {
            game.music = true;
            PlayerPrefs.SetInt("music", 1);
            playmainmenu();
        }
        PlayerPrefs.Save();
    }
    public void initads()
    {
        UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
    }
    public void showads()
    {
        UnityEngine.Advertisements.Advertisement.Show();
    }
    // Update is called once per frame
    void Update()
    {

    }
}
