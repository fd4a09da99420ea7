// The game's scenes, put together in code as the engine would from their scene files: the objects, their
// components and the values a scene file holds. Art and sounds are blank placeholders named for what they show.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// Registration order is build order: cache_res is index 0, so Boot loads it first.
    /// </summary>
    public static void Register()
    {
        Host.Register("cache_res", CacheRes);
        Host.Register("main_menu", MainMenu);
        foreach (string level in new[] { "level1", "level2", "level3" })
            Host.Register(level, () => Level(level));
        Host.Register("acv_finish", AcvFinish);
        Host.Register("store", Store);
        Host.Register("achievements", Achievements);
    }

    static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
    /// <summary>
    /// One Sprite per name: asking for the same name again returns the same object.
    /// </summary>
    static Sprite Art(string name) => sprites.TryGetValue(name, out Sprite s) ? s : sprites[name] = new Sprite { name = name };
    /// <summary>
    /// Unlike Art, every call makes a new clip.
    /// </summary>
    static AudioClip Sound(string name, float length = 0.3f) => new AudioClip { name = name, length = length };
    /// <summary>
    /// Read when the scene is built, from a Data folder beside the executable; a missing file
    /// throws then.
    /// </summary>
    static TextAsset Data(string file) => new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", file)));

    static GameObject Make(string name, float x, float y, GameObject parent = null, string tag = "Untagged", float z = 0)
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        // Set after parenting, so the position is relative to the parent; a null parent leaves the
        // object at the root.
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    /// <summary>
    /// set runs right after AddComponent, standing in for the values a scene file would hold.
    /// </summary>
    static T Add<T>(GameObject g, Action<T> set) where T : Component, new()
    {
        var component = g.AddComponent<T>();
        set(component);
        return component;
    }

    static SpriteRenderer Picture(GameObject g, string sprite) => Add<SpriteRenderer>(g, r => r.sprite = sprite == null ? null : Art(sprite));

    static TextMesh Label(GameObject g, string text)
    {
        g.AddComponent<Renderer>();
        return Add<TextMesh>(g, t => t.text = text);
    }

    static Collider2D Box(GameObject g, float width, float height, bool trigger = false) =>
        Add<Collider2D>(g, c => { c.size = new Vector2(width, height); c.isTrigger = trigger; });

    static GameObject Button(string name, float x, float y, GameObject parent = null, float z = 0)
    {
        var g = Make(name, x, y, parent, z: z);
        Picture(g, name);
        // Every button gets a 1.6 by 0.8 box, which the mouse raycasts in the scripts need to hit
        // it.
        Box(g, 1.6f, 0.8f);
        return g;
    }

    static GameObject MainCamera()
    {
        // The MainCamera tag is what makes this Camera.main; z -10 puts it in front of the objects
        // at z 0.
        var g = Make("camera", 0, 0, tag: "MainCamera", z: -10);
        g.AddComponent<Camera>();
        return g;
    }

    // Prefabs wait under an object that is off, as assets do: only their copies take part in the game.
    static GameObject Prefabs(GameObject parent = null)
    {
        var g = Make("prefabs", 0, 0, parent);
        g.SetActive(false);
        return g;
    }

    /// <summary>
    /// One clip shared by every button that clicks.
    /// </summary>
    static readonly AudioClip click = Sound("click");

    static void CacheRes()
    {
        var cache = Make("cache_res", 0, 0, tag: "cache_res");
        var prefabs = Prefabs(cache);
        var blood = Make("blood", 0, 0, prefabs);
        Picture(blood, "blood");
        var heart = Make("heart", 0, 0, prefabs);
        Picture(heart, "heart");
        heart.AddComponent<Animator>();
        Add<human_heart>(heart, h => h.sound = Sound("heart"));
        Add<cache_res>(cache, c =>
        {
            // Ids start at 1 and match the art names and the store ids: humans 1 to 15, cars 1 to
            // 18.
            c.humans = Enumerable.Range(1, 15).Select(i => Human(i, prefabs, heart, blood)).ToArray();
            c.cars = Enumerable.Range(1, 18).Select(i => Car(i, prefabs)).ToArray();
        });

        var services = Make("services", 0, 0, tag: "services");
        Add<AudioSource>(services, a => a.loop = true);
        Add<services>(services, s =>
        {
            s.mainmenu = Sound("menu_music");
            s.ingame = Sound("game_music");
            s.cga = services.AddComponent<CGoogleAnalytics>();
        });
    }

    static GameObject Human(int i, GameObject prefabs, GameObject heart, GameObject blood)
    {
        var human = Make("human" + i, 0, 0, prefabs, "human");
        Box(human, 0.6f, 1f);
        var anim = Make("anim", 0, 0, human);
        Picture(anim, "human" + i);
        anim.AddComponent<Animator>();
        var shadow = Make("shadow", 0, -0.5f, human, "human_shadow");
        Picture(shadow, "shadow");
        Box(shadow, 0.6f, 0.2f, true);
        var temperature = Make("temperature", 0.4f, 0.6f, human);
        Picture(temperature, "temperature");
        Add<colors>(temperature, c => c.c = new Gradient(new Color(1, 1, 1), new Color(1, 0.2f, 0.2f)));
        var point = Make("heart_point", 0, 0.9f, human);
        Add<human_control>(human, h =>
        {
            h.score = 10;
            // Walking speed steps by 0.1 with i mod 4: human 5 gets 1.5, and the range is 1.4 to
            // 1.7.
            h.speed = 1.4f + i % 4 * 0.1f;
            h.ganim = anim;
            h.shadow = shadow;
            h.temperature = temperature;
            h.oldman = i == 3 || i == 7 || i == 12;
            h.heart = heart;
            h.heart_point = point;
            h.blood = blood;
            h.id_store = i;
        });
        return human;
    }

    static GameObject Car(int i, GameObject prefabs)
    {
        var car = Make("car" + i, 0, 0, prefabs, "car");
        Box(car, 2f, 0.8f);
        car.AddComponent<Rigidbody2D>();
        Add<AudioSource>(car, a => a.clip = Sound("horn", 0.5f));
        var anim = Make("anim", 0, 0, car);
        Picture(anim, "car" + i);
        anim.AddComponent<Animator>();
        var shadow = Make("shadow", 0, -0.4f, car);
        Picture(shadow, "car_shadow");
        Add<control_car>(car, c =>
        {
            // Speed steps by 0.25 with i mod 3: car 4 gets 2.75. control_car.Start then adds the
            // wave bonus and the multiplier.
            c.speed = 2.5f + i % 3 * 0.25f;
            c.speed_run = 8;
            c.score = 5;
            c.ganim = anim;
            c.shadow = shadow;
            c.idstore = i;
        });
        return car;
    }

    static void MainMenu()
    {
        var camera = MainCamera();
        var prefabs = Prefabs();
        // Easy is level2 and normal is level1; gamepause uses the same pairs for its bonus factors
        // and mode names.
        string[,] levels = { { "easy", "level2" }, { "normal", "level1" }, { "hard", "level3" } };
        for (int i = 0; i < 3; i++)
            Add<select_level>(Button(levels[i, 0], -4 + 4 * i, -0.5f), s => s.level = s.scene = levels[i, 1]);
        var play = Button("play", 0, -1.7f);
        play.AddComponent<random_level>();
        play.AddComponent<loadlevel>();
        Add<open_scene>(Button("store", -4, -3), o => { o.scene = "store"; o.aclick = click; });
        Add<open_scene>(Button("achievements", 4, -3), o => { o.scene = "achievements"; o.aclick = click; });
        foreach (string name in new[] { "sound", "music" })
        {
            // Both buttons start at the same place and differ only in the offsets given to
            // position_UI.
            var button = Button(name, 0, 4.3f);
            Add<position_UI>(button, p => { p.left = true; p.offset = name == "sound" ? 1 : 2.8f; });
            Add<onoffsoundmusic>(button, o =>
            {
                o.on = Art(name + "_on");
                o.off = Art(name + "_off");
                o.aclick = click;
                o.sound = name == "sound";
                o.music = name == "music";
            });
        }
        var exit = Button("exit", 0, 4.3f);
        Add<position_UI>(exit, p => { p.right = true; p.offset = -1; });
        Add<button_exit>(exit, b => b.cam = camera);
        var site = Button("site", 0, -4.3f);
        Add<position_UI>(site, p => { p.right = true; p.offset = -1; p.noupdate = true; });
        Add<open_url>(site, o => o.url = "https://example.com/oldcity");
        Add<button_rateme>(Button("rateme", 0, -4.3f), b => b.url = "https://example.com/oldcity/rate");

        var gift = Make("gift_ui", -6.5f, -1);
        var giftButton = Button("gift", 0, 0, gift);
        var title = Make("gift_title", 0, -0.7f, gift);
        var giftLock = Make("gift_lock", 0.6f, 0.3f, gift);
        Picture(giftLock, "lock");
        var fx = Make("gift_fx", 0, 0, gift);
        Add<gift_ui>(gift, g =>
        {
            g.button = giftButton;
            g.but_title = Label(title, "");
            g.spactive = Art("gift_on");
            g.noactive = Art("gift_off");
            g.pre_get_plus = "+1 the game for a gift";
            g.get_plus = "Get 5000 coins";
            g.recd_plus = "Gift received";
            g.locked = giftLock.AddComponent<Animator>();
            g.aclick = click;
            g.fx = fx.AddComponent<Animator>();
        });
        var badge = Make("gift_badge", -5.5f, -0.4f);
        Picture(badge, "plus_one");
        badge.AddComponent<get_gift>();

        var money = Make("money", 0, 3.5f);
        Add<position_UI>(money, p => { p.right = true; p.offset = -1.5f; });
        Add<store_moneyc>(money, s => s.moneyc = Label(money, ""));
        Add<text3d>(money, t => t.layer = "UI");
        Add<text3d>(title, t => t.layer = "UI");
        // Cards are placed at y 3.4, 2.5 and 1.6.
        Spawner(prefabs, s => { s.ny = 3.4f; s.offsety = -0.9f; });
        // This object has no button, so its Start records main_menu as the scene the store and
        // achievements go back to.
        Make("scene_return", 0, 0).AddComponent<scenereturn>();
    }

    // The achievement card: the icon, the title, the description and the ok mark, shown after its delay.
    static GameObject AcvCard(GameObject prefabs)
    {
        var acv = Make("acv", 0, 0, prefabs);
        acv.AddComponent<Animator>();
        var card = Make("card", 0, 0, acv);
        Add<acv_id>(acv, a =>
        {
            a.card = card;
            a.icon = Picture(Make("icon", -2.5f, 0, card), null);
            a.ttext = Label(Make("title", 0, 0.15f, card), "");
            a.tdis = Label(Make("dis", 0, -0.2f, card), "");
            a.ok = Picture(Make("ok", 2.5f, 0, card), "ok");
            a.cross = Art("cross");
        });
        return acv;
    }

    static void Spawner(GameObject prefabs, Action<spawner_acv_pre> set) => Add<spawner_acv_pre>(Make("spawner_acv", 0, 0), s =>
    {
        s.pre_acv = AcvCard(prefabs);
        // Seven icons, acv0 to acv6: every ico number in acv.xml must be 0 to 6 or the spawner
        // indexes past the array.
        s.sp_acv = Enumerable.Range(0, 7).Select(i => Art("acv" + i)).ToArray();
        s.file_xml = Data("acv.xml");
        s.acv_open = Sound("acv_open");
        set(s);
    });

    /// <summary>
    /// With button set, a click loads the scene last recorded by a scenereturn without one.
    /// </summary>
    static void Back() => Add<scenereturn>(Button("back", -7, 4.3f), s => s.button = true);

    static void Store()
    {
        MainCamera();
        Add<store_moneyc>(Make("money", 6.5f, 4.3f), s => s.moneyc = Label(s.gameObject, ""));
        var cards = new List<GameObject>();
        int[] cars = { 7, 15, 17, 18 };
        foreach (int id in cars)
            cards.Add(Card("car", id, true, new[] { 2000 + 1000 * Array.IndexOf(cars, id) }));
        foreach (int id in new[] { 8, 9, 10, 11, 15 })
            cards.Add(Card("human", id, true, new[] { 1500 + 250 * id, 500, 800, 1200, 1600 }));
        // Human 2 is not locked and its first price is 0.
        cards.Add(Card("human", 2, false, new[] { 0, 300, 600, 900, 1200 }));
        Add<store_sort_cards>(Make("cards", 0, 0), s => { s.cards = cards.ToArray(); s.offsetx = 3; s.paddingx = -6; });
        Back();
    }

    // A store card: unlock only (cars) or unlock and upgrades (people); a card that is not locked has upgrades only.
    static GameObject Card(string kind, int id, bool islocked, int[] price)
    {
        var card = Make($"card_{kind}{id}", 0, 0.5f);
        Picture(card, kind + id);
        var button = Button($"buy_{kind}{id}", 0, -1.8f, card);
        button.AddComponent<Animator>();
        var glock = Make($"lock_{kind}{id}", 0, 0.4f, card);
        Picture(glock, "lock");
        glock.AddComponent<Animator>();
        Add<store_UI>(card, s =>
        {
            s.id = id;
            s.price = price;
            s.car = kind == "car";
            s.human = kind == "human";
            s.islocked = islocked;
            s.noupgrade = kind == "car";
            s.empty = Art("socket_empty");
            s.full = Art("socket_full");
            s.maxbut = Art("button_max");
            s.price_text = Label(Make($"price_{kind}{id}", 0, -1.2f, card), "");
            // Four sockets at x -0.9, -0.3, 0.3 and 0.9.
            s.sockets = Enumerable.Range(0, 4).Select(n => Picture(Make("socket" + n, -0.9f + 0.6f * n, -0.7f, card), "socket_empty")).ToArray();
            s.maxpos = price.Length;
            s.button = button;
            s.glock = glock;
            s.aclick = click;
            s.cash = Sound("cash");
        });
        return card;
    }

    static void Achievements()
    {
        MainCamera();
        // Lists every achievement from y 3 down in steps of 1.2, and lets a drag scroll the
        // camera.
        Spawner(Prefabs(), s => { s.all = true; s.ny = 3; s.offsety = -1.2f; });
        Back();
    }

    // A level: two lanes of cars (y -1 going right, y 1 going left) over three ways that people walk up.
    static void Level(string scene)
    {
        MainCamera();
        var prefabs = Prefabs();
        var ways = new GameObject[3];
        for (int w = 0; w < 3; w++)
        {
            // Ways at x -1.2, 0 and 1.2; each starts at y -6, stops at y -2.45 and ends at y 3.5.
            float x = -1.2f + 1.2f * w;
            ways[w] = Make("way" + w, x, -6);
            Box(Make("stop" + w, x, -2.45f, tag: "stop"), 0.8f, 0.1f, true);
            Box(Make("end" + w, x, 3.5f, tag: "end_human"), 0.8f, 0.2f, true);
        }
        GameObject Semafor(string name, float x, float y)
        {
            var sem = Make(name, x, y, tag: "semafor");
            Picture(sem, "semafor");
            Box(sem, 0.2f, 0.8f, true);
            return sem;
        }
        var green = Make("green", 0, 0);
        Picture(green, "zebra");
        Add<perehod>(green, p => p.p = new Gradient(new Color(0.2f, 1, 0.2f), new Color(1, 1, 1)));
        GameObject Combo(string name, string text)
        {
            var combo = Make(name, 0, 2.6f, prefabs);
            Label(combo, text);
            return combo;
        }
        var info = Make("wave_info", 0, 0, prefabs);
        Label(Make("number", 0, 0, info), "");
        var endfil = Make("endfil", 0, 0, prefabs);
        Picture(endfil, "fill");
        Add<AudioSource>(endfil, a => a.clip = Sound("gameover", 2));
        endfil.AddComponent<playsound>();
        // When set, the scene name and ".xml" are appended straight to this value, so it must end
        // with its own separator.
        string url = Environment.GetEnvironmentVariable("WAVES_URL");
        var main = Make("main", 0, 0);
        Add<main>(main, m =>
        {
            m.score = Label(Make("score", 6, 4.4f), "0");
            m.happy = Label(Make("happy", -7.6f, 3.7f), "0");
            m.ways = 3;
            m.way = ways;
            // With a URL no local file is given, and the local file is read only without one.
            m.file_xml = url == null ? Data(scene + ".xml") : null;
            m.url_xml = url == null ? "" : url + scene + ".xml";
            m.combo_x3 = Combo("combo_x3", "x3");
            m.combo_x4 = Combo("combo_x4", "x4");
            m.combo_excelent = Combo("combo_excelent", "excellent");
            // Each light sits on the side its lane comes from: before the ways for cars going
            // right at y -1 and for cars going left at y 1.
            m.sem1 = Semafor("sem1", -2.4f, -1);
            m.sem2 = Semafor("sem2", 2.4f, 1);
            m.green = green;
            m.waves_info = info;
            m.endfil = endfil;
        });

        foreach (bool right in new[] { true, false })
        {
            // Going right: spawn at x -11 on y -1 and leave at x 12.5; going left: the mirror on y
            // 1. The arrow is 3 units toward the road.
            float side = right ? -1 : 1;
            var spawn = Make(right ? "spawn_right" : "spawn_left", 11 * side, side);
            var arrow = Make("arrow", -3 * side, 0, spawn);
            Picture(arrow, "arrow");
            Add<spawn_car>(spawn, s =>
            {
                s.right = right;
                s.left = !right;
                s.speed_max = 1;
                s.arrow = arrow.AddComponent<Animator>();
            });
            // Not a trigger: control_car notices end_car in OnCollisionEnter2D, which trigger
            // colliders do not call.
            Box(Make(right ? "end_car_right" : "end_car_left", -12.5f * side, side, tag: "end_car"), 1, 0.8f);
        }

        Picture(Make("score_heart", -7.6f, 4.4f, tag: "score_heart"), "heart");
        // Ten bars at x -6.8 to -3.2; current is the bar's number, 1 to 10.
        for (int i = 1; i <= 10; i++)
            Add<happy_bar>(Make("bar" + i, -7.2f + 0.4f * i, 4.4f), b =>
            {
                b.on = Art("bar_on");
                b.off = Art("bar_off");
                b.current = i;
                Picture(b.gameObject, "bar_off");
            });
        var road = Make("fone_road", 0, 0);
        Add<AudioSource>(road, a => { a.clip = Sound("road"); a.loop = true; a.volume = 0.6f; }).Play();
        road.AddComponent<fone_road>();
        Spawner(prefabs, s => s.ingame = true);
        var debug = Make("debug", 0, 0, main);
        debug.AddComponent<debug_game>();
        // Turned off only after its component is added, so it exists but is off from the start.
        debug.SetActive(false);

        var pause = Make("pause", 0, 0);
        // The pause menu has its own camera, which gamepause uses for its raycasts. The panel is
        // at z -4 and the buttons at z -5, in front of it.
        pause.AddComponent<Camera>();
        Picture(Make("pause_panel", 0, 0, pause, z: -4), "pause_panel");
        Add<gamepause>(pause, g =>
        {
            g.play = Button("resume", 0, 1.2f, pause, -5);
            g.mainmenu = Button("mainmenu", 0, 0, pause, -5);
            g.replay = Button("replay", 0, -1.2f, pause, -5);
            g.aclick = click;
        });
        // Off after setup, so the menu only shows when opened.
        pause.SetActive(false);
        Add<open_game_menu>(Button("menu", 8, 4.4f), o => { o.pause = pause; o.aclick = click; });
    }

    static void AcvFinish()
    {
        MainCamera();
        TextMesh Stat(string name, float y) => Label(Make(name, -6.5f, y), "");
        Add<statistics>(Make("statistics", 0, 0), s =>
        {
            s.tscore = Stat("score", 2);
            s.thappy = Stat("happy", 1);
            s.tbonus = Stat("bonus", 0);
            s.ttotal = Stat("total", -1);
            s.tbestcore = Stat("best", -2);
            s.gbest = Make("new_best", -6.5f, 3);
            s.gbest.AddComponent<Animator>();
            s.blb_leaderboard = Make("leaderboard", 6.5f, 3);
            s.blb_leaderboard.AddComponent<Animator>();
        });
        // Checks the three achievements picked in the menu against the game just played.
        Spawner(Prefabs(), s => { s.chek = true; s.ny = 3; s.offsety = -1.2f; });
        // game.level is read when this scene is built, so replay goes to the level just played.
        Add<open_scene>(Button("replay", -2, -3.8f), o => { o.scene = game.level; o.tagi = "replay"; o.aclick = click; });
        Add<open_scene>(Button("menu", 2, -3.8f), o => { o.scene = "main_menu"; o.aclick = click; });
    }
}
