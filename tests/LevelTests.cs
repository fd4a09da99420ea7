// What is played in a level and on the results: waves, people, cars, combos and happiness, game over, pause,
// results and achievements, and the rules they rest on.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : Game
{
    [Fact]
    public void WavesOfTheLevelFileRunInOrderToTheResultsAndMakeTheRateMeDue()
    {
        Start();
        // The current culture uses a comma as the decimal separator while the level loads, and the
        // multspeed check below still expects 1.1, so reading the wave file must not depend on the
        // current culture. The culture is reset to invariant right after so later parsing in this
        // test is unaffected.
        CultureInfo.CurrentCulture = new CultureInfo("") { NumberFormat = { NumberDecimalSeparator = ",", NumberGroupSeparator = "." } };
        Do("click easy", "wait 2");
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        var waves = Find("main").GetComponents<wave>();
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 5 }, waves.Select(w => w.num_wave));
        Assert.Equal(new[] { 2, 3, 3, 4, 4, 5 }, waves.Select(w => w.count_humans));
        Assert.Equal(new[] { 1, 1, 1.1f, 1.1f, 1.2f, 1.2f }, waves.Select(w => w.multspeed));
        // Only the third wave is checked for its density range.
        Assert.Equal((4.5f, 7f), (waves[2].density_min, waves[2].density_max));
        Assert.Equal(new[] { "human1", "human2" }, waves[0].humans.Select(h => h.name));
        Assert.Equal("human4", waves[2].humans.Single().name);
        Assert.Equal("1", Text("number"));
        Do("wait 2");
        Assert.NotNull(Find("human"));

        // After 40 seconds of play at least the second wave has started, and after 300 more the
        // level has ended on the results scene with flevel set to 1.
        PlayOn(40);
        Assert.True(game.current_wave >= 1);
        PlayOn(300);
        Assert.Equal(("acv_finish", 1), (Host.Scene, game.flevel));
        Host.Quit();
        // Finishing a level leaves rateme saved as 2, the value MenuTests starts from to show the
        // rate-me prompt.
        Assert.Equal(2, Saved()["rateme"]);
    }

    [Fact]
    public void WavesFromAnAddressPlayAsFromTheFileAndAFailingAddressGivesNone()
    {
        // Each string passed to Serve becomes one wave, so two strings give the two wave
        // components counted below.
        string url = Serve("1:1", "1:1");
        Start(wavesUrl: url);
        Do("click normal", "wait 1");
        Assert.Equal(2, Find("main").GetComponents<wave>().Length);
        PlayOn(90);
        Assert.Equal(("acv_finish", 1), (Host.Scene, game.flevel));

        // The /gone/ address is expected to answer 404 Not Found. The output line checked below
        // reports that, and the level then holds no wave components.
        string gone = url.Replace("/ok/", "/gone/");
        Start(wavesUrl: gone);
        Do("click normal", "wait 5");
        Assert.Empty(Find("main").GetComponents<wave>());
        Assert.Contains($"www: {gone}level1.xml failed: 404 Not Found", Host.Output);
    }

    [Fact]
    public void PeopleWaitAtTheCurbAreHeldWhileACarIsCloseAndScoreWhenAcross()
    {
        Start(wavesUrl: Serve("2:3,3"));
        Do("click easy", "wait 5.5");
        human_control waiting = null;
        // Polls in 0.02 s steps, up to 500 steps (10 s), for a person in state 1 with a
        // right-moving car less than 0.8 units away horizontally.
        for (int i = 0; i < 500 && waiting == null; i++)
        {
            Do("wait 0.02");
            waiting = All<human_control>().FirstOrDefault(h => h.state == 1
                && All<control_car>().Any(c => c.right && System.Math.Abs(c.transform.position.x - h.transform.position.x) < 0.8f));
        }
        // A waiting person's shadow sits between y = -2.6 and -2.4.
        Assert.InRange(waiting.shadow.transform.position.y, -2.6f, -2.4f);
        Click(waiting.gameObject);
        // With the car close, the click leaves the person in state 1, so they are held at the
        // curb.
        Assert.Equal(1, waiting.state);

        PlayOn(60);
        Assert.Equal(2, game.count_oldes);
        // Both people of the wave have crossed, and the score is at least 40.
        Assert.True(game.score >= 40);
    }

    [Fact]
    public void CarsSpawnOnlyWhenUnlockedStopWhileHeldSpeedOffWhenTappedAndKillWalkers()
    {
        Start("1007_locked=1");
        Do("click hard", "wait 0.1");
        var spawner = Find("spawn_right").GetComponent<spawn_car>();
        // 200 draws make it very likely that the unlocked car 7 turns up. Cars 15, 17 and 18 stay
        // locked and must never appear.
        for (int i = 0; i < 200; i++) spawner.GetRandomCar();
        var ids = All<control_car>().Select(c => c.idstore).ToList();
        Assert.Contains(7, ids);
        Assert.DoesNotContain(ids, id => id == 15 || id == 17 || id == 18);

        Start();
        Do("click hard", "wait 3");
        control_car car = null;
        // The step clause also waits 0.02 s, so each pass advances time until a car is between x =
        // -5 and 5.
        for (int i = 0; i < 500 && car == null; i++, Do("wait 0.02"))
            car = All<control_car>().FirstOrDefault(c => c.transform.position.x is > -5 and < 5);
        Vector3 p = Camera.main.WorldToScreenPoint(car.transform.position);
        Do($"press {p.x} {p.y}", "wait 0.3");
        // Holding the press for 0.3 s brings the car to a full stop.
        Assert.Equal(0, car.GetComponent<Rigidbody2D>().velocity.x);
        Do("release", $"click {p.x} {p.y}", "wait 0.02");
        // After release, a tap sets the car's speed to 8 in either direction.
        Assert.Equal(8, System.Math.Abs(car.GetComponent<Rigidbody2D>().velocity.x));
        var road = Find("fone_road").GetComponent<AudioSource>();
        // Road volume is the car count times 0.06, floored at 0.1. For example, 3 cars give 0.18
        // and 1 car gives 0.1 rather than 0.06.
        Assert.Equal(System.Math.Max(0.1f, All<control_car>().Length * 0.06f), road.volume, 3);

        SendUnderACar();
        Assert.NotNull(Find("blood(Clone)"));
        Assert.NotNull(Find("endfil(Clone)"));
        // 4.1 s after the death spawns blood and endfil, the results scene is open.
        Do("wait 4.1");
        Assert.Equal("acv_finish", Host.Scene);
    }

    [Fact]
    public void ThreeQuickCrossingsMakeAnX3Combo()
    {
        Start(wavesUrl: Serve("4:1,1"));
        Do("click easy", "wait 12");
        var waiting = All<human_control>().Where(h => h.state == 1).ToList();
        // Exactly three people are waiting after 12 s, and clicking all of them at once lets them
        // cross together for the x3 combo.
        Assert.Equal(3, waiting.Count);
        waiting.ForEach(h => Click(h.gameObject));
        Do("wait 5.5");
        Assert.Equal(1, game.x3);
        Assert.Equal("x3", Text("combo_x3(Clone)"));
    }

    [Fact]
    public void TenHeartsTurnTheLightsGreenForTenSeconds()
    {
        Start(wavesUrl: Serve("400:1,2,3,4,5,6,7"));
        Do("click easy", "wait 0.1");
        // A heart is made from the first cached person's heart prefab at a fixed spot.
        var heart = Object.Instantiate(All<cache_res>()[0].humans[0].GetComponent<human_control>().heart, new Vector3(-3.6f, 0.4f), new Quaternion());
        Do("wait 0.02");
        heart.SendMessage("destr");
        Do("wait 0.1");
        // 0.1 s after destr the heart still exists and happy is unchanged. Happy rises to 1 only
        // once the heart is gone, 3 s later.
        Assert.Equal((0, false), (game.happy, heart == null));
        Do("wait 3");
        Assert.Equal((1, true), (game.happy, heart == null));
        // Plays in 0.1 s steps, up to 6000 steps, until sem1 appears. By then the happy text reads
        // at least 10 and a bonus has been paid.
        for (int i = 0; i < 6000 && Find("sem1") == null; i++) PlayOn(0.1f);
        Assert.True(int.Parse(Text("happy")) >= 10);
        Assert.True(game.bonus > 0);
        var green = Find("green").GetComponent<SpriteRenderer>();
        Color start = green.color;
        Do("wait 5");
        Assert.NotNull(Find("sem2"));
        // Five seconds into the green lights, sem2 is up and the green sprite's red channel has
        // risen. 5.1 s later, sem1 and green are both gone.
        Assert.True(green.color.r > start.r);
        Do("wait 5.1");
        Assert.Null(Find("sem1"));
        Assert.Null(Find("green"));
    }

    /// <summary>
    /// Pins happy to the given value and happy_bar to 3 through the debug_game component on the
    /// child named debug of main, then activates that child.
    /// </summary>
    static void Pin(int happy)
    {
        GameObject debug = Find("main").transform.Cast<Transform>().Single(t => t.gameObject.name == "debug").gameObject;
        debug.GetComponent<debug_game>().happy = happy;
        debug.GetComponent<debug_game>().happy_bar = 3;
        debug.SetActive(true);
    }

    [Fact]
    public void DebugGamePinsTheHappyValuesAndTheBarShowsThem()
    {
        Start();
        Do("click easy");
        Pin(7);
        Do("wait 0.1");
        // With happy_bar at 3, bar3 shows bar_on and bar4 shows bar_off.
        Assert.Equal(("7", "bar_on", "bar_off"), (Text("happy"), Sprite("bar3"), Sprite("bar4")));
    }

    [Fact]
    public void GameOverPaysTheBonusByLevelAndShowsAnAdAfterTheFirstAndEveryThirdDeath()
    {
        Start();
        int money = 0;
        var ads = new List<int>();
        // Each level's multiplier for the game-over payout: easy 1.2, normal 1.3, hard 1.4.
        foreach (var (button, times) in new[] { ("easy", 1.2f), ("normal", 1.3f), ("hard", 1.4f) })
        {
            Do("click " + button, "wait 1");
            Pin(5);
            SendUnderACar();
            while (Host.Scene != "acv_finish") Do("wait 0.02");
            // The payout adds score to the truncated (bonus + happy × 10) × multiplier. With happy
            // pinned at 5 and no bonus on easy, (int)(50 × 1.2) = 60.
            money += game.score + (int)((game.bonus + game.happy * 10) * times);
            // The counts are cumulative, so 1, 1, 2 means an ad after the first and third deaths
            // and none after the second.
            ads.Add(Count("ads: show"));
            Do("click menu");
        }
        Host.Quit();
        Assert.Equal(money, Saved()["moneyc"]);
        Assert.Equal(new[] { 1, 1, 2 }, ads);
        // Menu music starts once at start-up and once on each of the three returns to the menu.
        Assert.Equal(4, Count("sound: menu_music"));
        Assert.Contains("analytics: Died | Wave - 0 | level - hard | 1", Host.Output);
    }

    [Fact]
    public void PauseResumesReplaysAndPaysOnTheWayToTheMenu()
    {
        Start();
        // The menu button during play opens the pause panel, and resume closes it.
        Do("click normal", "wait 1", "click menu");
        Assert.NotNull(Find("resume"));
        Do("click resume");
        Assert.Null(Find("resume"));
        Do("click menu", "click replay");
        // Replay loads level1 a second time and reports it to analytics.
        Assert.Equal(2, Count("scene: level1"));
        Assert.Contains("analytics: Replay in game | Wave - 0 | level - norm | 1", Host.Output);

        Do("wait 12");
        Pin(5);
        Do("click menu", "click mainmenu");
        Assert.Equal("main_menu", Host.Scene);
        Assert.True(game.score > 0);
        Host.Quit();
        // Leaving through the pause menu pays like a death, using normal's 1.3 multiplier and the
        // pinned happy 5.
        Assert.Equal(game.score + (int)((game.bonus + 5 * 10) * 1.3f), Saved()["moneyc"]);
    }

    [Fact]
    public void ResultsCountUpOneAfterAnotherAndSaveANewBest()
    {
        Start("bestscore=10", Serve("1:1"));
        Do("click easy");
        PlayOn(60);
        Do("wait 0.5");
        // Half a second into the results the score is still counting up and the total is blank.
        // After 3 s more, score, total and new best all show.
        Assert.True(int.Parse(Text("score")) < game.score);
        Assert.Equal("", Text("total"));
        Do("wait 3");
        Assert.Equal((game.score.ToString(), $"Total: {game.total}", $"New best: {game.total}"), (Text("score"), Text("total"), Text("best")));
        Assert.True(Find("new_best").GetComponent<Animator>().Triggered("on"));
        Host.Quit();
        // The saved best of 10 is replaced by the total.
        Assert.Equal(game.total, Saved()["bestscore"]);
    }

    [Fact]
    public void AchievementsPopUpInTheLevelAndTheResultsMarkThem()
    {
        Start(wavesUrl: Serve("1:1", "1:1", "1:1"));
        Do("wait 2", "click easy");
        // Plays in 0.1 s steps until the third of the three one-person waves begins, which pops up
        // the "Warming up" achievement.
        for (int i = 0; i < 1000 && game.current_wave < 2; i++) PlayOn(0.1f);
        Do("wait 1");
        Assert.True(Find("acv(Clone)").GetComponent<Animator>().Triggered("on"));
        Assert.Contains("Warming up", All<TextMesh>().Select(t => t.text));
        Assert.Contains("sound: acv_open", Host.Output);

        PlayOn(60);
        Do("wait 3");
        // On the results, the first two achievement marks read ok and the third cross. Only
        // acv_id0 and acv_id1 are saved.
        Assert.Equal(new[] { "ok", "ok", "cross" }, Host.Live().Where(g => g.name == "ok").Select(g => g.GetComponent<SpriteRenderer>().sprite.name));
        Host.Quit();
        Assert.Equal((1, 1, false), (Saved()["acv_id0"], Saved()["acv_id1"], Saved().ContainsKey("acv_id2")));
    }

    [Fact]
    public void LockedPeopleInTheWavesAreReplacedUntilBought()
    {
        foreach (var (saved, bought) in new[] { ("", false), ("2008_locked=1", true) })
        {
            Start(saved);
            Do("click easy", "wait 0.1");
            // Person 8 is in the fourth wave only once 2008_locked is saved as 1; otherwise it is
            // replaced.
            Assert.Equal(bought, Find("main").GetComponents<wave>()[3].humans.Any(h => h.name == "human8"));
        }
    }

    [Fact]
    public void BoughtUpgradesMakePeopleFaster()
    {
        // 2002_pos=3 is the bought upgrade level for person 2.
        Start("2002_pos=3", Serve("1:2,2"));
        Do("click easy", "wait 4.1");
        var human = Find("human2(Clone)");
        float y = human.transform.position.y;
        Do("wait 1");
        // In one second the person rises 1.6 × 1.2 = 1.92 units, checked to one decimal place.
        Assert.Equal(1.6f * 1.2f, human.transform.position.y - y, 1);
    }
}
