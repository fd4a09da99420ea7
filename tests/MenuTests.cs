// What is played from the main menu: start-up, switches, scenes, achievements list, store, gift, rate me,
// exit and the screen layout.
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
    [Fact]
    public void StartUpKeepsTheCacheAndServicesAndOpensTheMenuWithMusicOn()
    {
        Start();
        Assert.Equal("main_menu", Host.Scene);
        Assert.NotNull(GameObject.FindGameObjectWithTag("cache_res"));
        Assert.True(GameObject.FindGameObjectWithTag("services").GetComponent<AudioSource>().isPlaying);
        Assert.Contains("sound: menu_music", Host.Output);
        Assert.Contains("ads: initialize YOUR_UNITY_ADS_GAME_ID", Host.Output);
        Do("wait", "wait a bit");
        // Each of the two waits logs one commands line.
        Assert.Equal(2, Host.Output.Count(l => l.StartsWith("commands: ")));
        Host.Quit();
        // A first run saves sound, music and first_run as 1.
        Assert.Equal((1, 1, 1), (Saved()["sound"], Saved()["music"], Saved()["first_run"]));
    }

    [Fact]
    public void SwitchesFlipSaveSwapTheirSpritesAndTheSoundsFollow()
    {
        Start();
        var music = GameObject.FindGameObjectWithTag("services").GetComponent<AudioSource>();
        Do("click sound", "click music");
        Assert.Equal(("sound_off", "music_off"), (Sprite("sound"), Sprite("music")));
        Assert.Equal((0, 0), (Saved()["sound"], Saved()["music"]));
        Assert.False(music.isPlaying);
        // With sound switched off first, neither switch click plays the click sound.
        Assert.Equal(0, Count("sound: click"));

        Do("click music");
        // Turning music back on starts the menu music a second time.
        Assert.Equal(2, Count("sound: menu_music"));
        Assert.True(music.isPlaying);
        Do("click easy", "wait 0.1");
        // With sound off, the road sound stays silent in the level, but game music plays because
        // music is on.
        Assert.False(Find("fone_road").GetComponent<AudioSource>().isPlaying);
        Assert.Contains("sound: game_music", Host.Output);
    }

    [Fact]
    public void MenuButtonsOpenTheirScenesAndBackReturns()
    {
        Start();
        Do("click store");
        Assert.Equal("store", Host.Scene);
        Do("click back");
        Do("click achievements");
        Assert.Equal("achievements", Host.Scene);
        Do("click back", "click site");
        Assert.Equal("main_menu", Host.Scene);
        // The site button opens its address and stays on the main menu.
        Assert.Contains("open url: https://example.com/oldcity", Host.Output);
        Do("click play");
        Assert.Equal(game.level, Host.Scene);
        Do("click menu", "click mainmenu", "click hard");
        // Hard sets game.level to level3, and play loads game.level.
        Assert.Equal(("level3", "level3"), (Host.Scene, game.level));
    }

    [Fact]
    public void MenuPicksTheFirstThreeOpenAchievementsTheListShowsAllAndScrolls()
    {
        Start("acv_id1=1");
        Do("wait 2");
        // With achievement 1 already done, the menu shows the first three open ones, ids 0, 2 and
        // 3.
        Assert.Equal((0, 2, 3), (game.id1, game.id2, game.id3));
        Assert.Equal(new[] { "Finish a level", "Good start", "Kind heart" }, Titles());

        Do("click achievements", "wait 8");
        Assert.Equal(11, Titles().Length);
        // Dragging up the screen by 300 px scrolls the list camera below y = 0.
        Do("press 640 200", "move 640 500", "release");
        Assert.True(Camera.main.transform.position.y < 0);

        Do("click back", "press achievements");
        // resetsave is set between press and release. After that release and quitting, the saved
        // values are empty.
        Find("spawner_acv").GetComponent<spawner_acv_pre>().resetsave = true;
        Do("release");
        Host.Quit();
        Assert.Empty(Saved());
    }

    /// <summary>
    /// Collects the text of every live object named title.
    /// </summary>
    static string[] Titles() => Host.Live().Where(g => g.name == "title").Select(g => g.GetComponent<TextMesh>().text).ToArray();

    [Fact]
    public void StoreUnlocksAndUpgradesWhileTheMoneyLastsAndScrolls()
    {
        Start("moneyc=9000");
        Do("click store", "click buy_car7", "click buy_human8");
        Assert.Equal(("bought", "500"), (Text("price_car7"), Text("price_human8")));
        Assert.True(Find("lock_human8").GetComponent<Animator>().Triggered("on"));
        // Four upgrades take person 2 to the saved pos 5, and the price then reads max. Together
        // with car 7 and person 8, they leave 500 of the 9000.
        for (int i = 0; i < 4; i++) Do("click buy_human2");
        Assert.Equal("max", Text("price_human2"));
        Assert.Equal("500", Text("money"));
        Do("click buy_car15");
        // With 500 left, car 15 cannot be bought: the button plays error and nothing is saved for
        // it.
        Assert.True(Find("buy_car15").GetComponent<Animator>().Triggered("error"));
        Host.Quit();
        var saved = Saved();
        Assert.Equal((500, 1, 1, 5), (saved["moneyc"], saved["1007_locked"], saved["2008_locked"], saved["2002_pos"]));
        Assert.False(saved.ContainsKey("1015_locked"));

        // Dragging left by 600 px scrolls the store camera to positive x.
        Do("press 900 360", "move 300 360", "release");
        Assert.True(Camera.main.transform.position.x > 0);
    }

    [Fact]
    public void ReadyGiftPaysFiveThousandOnceAndGoesAway()
    {
        Start("gift=0 moneyc=100");
        Do("click gift", "wait 0.1");
        // A gift saved as 0 pays nothing and keeps its badge. Gift 1 pays 5000 once, removes the
        // gift and saves gift as 2.
        Assert.Equal("100", Text("money"));
        Assert.NotNull(Find("gift_badge"));

        Start("gift=1 moneyc=100");
        Assert.Null(Find("gift_badge"));
        Do("click gift", "wait 0.1");
        Assert.Equal("5100", Text("money"));
        Assert.Null(Find("gift"));
        Host.Quit();
        Assert.Equal((2, 5100), (Saved()["gift"], Saved()["moneyc"]));
    }

    [Fact]
    public void RateMeShowsOnceDueAndOpensItsAddress()
    {
        Start();
        // The rate-me prompt is absent on a fresh start and shown when rateme is 2. Clicking it
        // saves rateme as 1.
        Assert.Null(Find("rateme"));
        Start("rateme=2");
        Do("click rateme");
        Assert.Contains("open url: https://example.com/oldcity/rate", Host.Output);
        Host.Quit();
        Assert.Equal(1, Saved()["rateme"]);
    }

    [Fact]
    public void ExitHidesTheMenuCameraReportsAndShowsTheDialog()
    {
        Start();
        Do("click exit");
        // Exit leaves no main camera active.
        Assert.Null(Camera.main);
        Assert.Contains(Host.Output, l => l.StartsWith("analytics: Exit - in Android | level - "));
        Assert.Contains("exit dialog: 1 ", Host.Output);
    }

    [Fact]
    public void EdgeButtonsStayPinnedToTheScreenEdgeAndTextsOnTheirLayer()
    {
        Start();
        int Screen_x(string name) => (int)System.Math.Round(Camera.main.WorldToScreenPoint(Find(name).transform.position).x);
        // At width 1280, sound sits 72 px from the left edge, and exit and site sit 72 px from the
        // right (1208).
        Assert.Equal((72, 1208, 1208), (Screen_x("sound"), Screen_x("exit"), Screen_x("site")));
        Screen.width = 1600;
        try
        {
            Do("wait 0.1");
            // At width 1600, exit stays 72 px from the right edge (1528). Site keeps its 568 px
            // offset from the centre: 800 + 568 = 1368, as 640 + 568 = 1208 before.
            Assert.Equal((72, 1528, 1368), (Screen_x("sound"), Screen_x("exit"), Screen_x("site")));
        }
        finally { Screen.width = 1280; }
        Assert.Equal("UI", Find("money").GetComponent<Renderer>().sortingLayerName);
    }
}
