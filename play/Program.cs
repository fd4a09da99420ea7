// The start: does the Unity host's part for the game's scripts on the engine stand-in (stubs/). It registers
// the scenes in build order, loads the first, then runs the frames and moves the mouse as the commands on
// standard input say, one a line; at the end it saves the prefs, as the engine does on quit.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Play
{
    public static void Main()
    {
        // Main seeds from the clock, so each run gets a new seed; Boot takes the seed as a
        // parameter so a caller can pass a fixed one.
        Boot(Environment.TickCount);
        // Reads until standard input ends, where ReadLine returns null; only then are the prefs
        // saved by Quit.
        for (string line; (line = Console.ReadLine()) != null;) Do(line);
        Host.Quit();
    }

    public static void Boot(int seed)
    {
        Host.Reset(seed);
        // Scenes must be registered before the first Load, and index 0 is the first one
        // registered.
        Scenes.Register();
        Host.Load(0);
    }

    public static void Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The target is every word after the command, joined again with single spaces: "move  100
        // 200" gives "100 200".
        string target = string.Join(" ", words.Skip(1));
        switch (words.FirstOrDefault())
        {
            // A blank line has no words, so FirstOrDefault is null and nothing happens.
            case null: break;
            case "click":
                // A click is two frames: one with the button held over the target, then one with
                // it released, so scripts see both the press and the release.
                if (!Mouse(target)) break;
                Host.Frame();
                Host.pressed = false;
                Host.Frame();
                break;
            case "press":
            case "move":
                if (Mouse(target)) Host.Frame();
                break;
            case "release":
                Host.pressed = false;
                Host.Frame();
                break;
            // A wait whose seconds do not parse falls through to the help text.
            case "wait" when float.TryParse(target, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds):
                Host.Run(seconds);
                break;
            case "show": Show(); break;
            default: Host.Print("commands: click T, press T, move T, release, wait S, show (T: X Y in pixels, or a name)"); break;
        }
    }

    // Puts the held mouse over T: "X Y" in screen pixels, or the first active object whose name begins with T.
    static bool Mouse(string target)
    {
        string[] xy = target.Split(' ');
        if (xy.Length == 2 && float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
            && float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y))
            Host.mouse = new Vector3(x, y);
        else
        {
            // Prefix match in Host.Live order: "buy" points at whichever buy_ card comes first.
            GameObject g = Host.Live().FirstOrDefault(o => o.name.StartsWith(target));
            if (g == null || Camera.main == null)
            {
                Host.Print("nothing to point at: " + target);
                return false;
            }
            Host.mouse = Camera.main.WorldToScreenPoint(g.transform.position);
        }
        // Any successful pointing also holds the button, so "move" drags until "release".
        Host.pressed = true;
        return true;
    }

    // The scene's name, and each active object with a collider or a text: its place on the screen and what it shows.
    static void Show()
    {
        Host.Print("scene: " + Host.Scene);
        Camera camera = Camera.main;
        foreach (GameObject g in Host.Live().Where(g => g.GetComponent<Collider2D>() != null || g.GetComponent<TextMesh>() != null))
        {
            // Without a main camera the world position is printed instead of pixels.
            Vector3 p = camera == null ? g.transform.position : camera.WorldToScreenPoint(g.transform.position);
            TextMesh text = g.GetComponent<TextMesh>();
            string shows = text != null ? $"\"{text.text}\"" : g.GetComponent<SpriteRenderer>()?.sprite?.name;
            Host.Print($"  {g.name} ({p.x:0}, {p.y:0}) {shows}");
        }
    }
}
