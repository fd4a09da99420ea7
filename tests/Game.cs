// Each test starts the game anew, as a fresh run of the play program would: its own prefs file, a new host,
// and the scripts' static game state as the runtime leaves it at start. Tests then play through Play.Do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
    readonly string prefs = Path.GetTempFileName();

    protected void Start(string saved = "", string wavesUrl = null)
    {
        File.WriteAllText(prefs, saved.Replace(' ', '\n'));
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
        Environment.SetEnvironmentVariable("WAVES_URL", wavesUrl);
        Play.Boot(1);
        foreach (FieldInfo f in typeof(game).GetFields(BindingFlags.Public | BindingFlags.Static))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        unsafe { ((delegate*<void>)typeof(game).TypeInitializer.MethodHandle.GetFunctionPointer())(); }
        Do("wait 0.1");
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines) Play.Do(line);
    }

    protected static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name.StartsWith(name));
    protected static T[] All<T>() => Host.Live().Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();
    protected static string Text(string name) => Find(name).GetComponent<TextMesh>().text;
    protected static string Sprite(string name) => Find(name).GetComponent<SpriteRenderer>().sprite?.name;
    protected static int Count(string line) => Host.Output.Count(l => l == line);

    protected static void Click(GameObject g)
    {
        Vector3 p = Camera.main.WorldToScreenPoint(g.transform.position);
        Do($"click {p.x} {p.y}");
    }

    // Sends on each person waiting at the curb when no car, nor one that a spawn arrow warns of, can be over their
    // way while they are on its lane (the near lane, going right, in their first 1.7 s; the far one from 1.2 s to 3.1 s).
    protected static void Cross()
    {
        foreach (var h in All<human_control>().Where(h => h.state == 1 && Clear(h.transform.position.x)).ToList())
            Click(h.gameObject);
    }

    static bool Clear(float x) => All<control_car>().Select(c => (c.right, c.transform.position.x, c.GetComponent<Rigidbody2D>().velocity.x))
        .Concat(All<spawn_car>().Where(s => s.arrow.GetBool("on")).Select(s => (s.right, s.transform.position.x, 0f)))
        .All(car =>
        {
            var (right, at, velocity) = car;
            float gap = right ? x - 0.3f - (at + 1) : at - 1 - (x + 0.3f);
            float enter = gap / 6, leave = (gap + 2.6f) / Math.Clamp(Math.Abs(velocity), 2.5f, 6);
            return right ? leave < 0 || enter > 1.7f : leave < 1.2f || enter > 3.1f;
        });

    // Plays on, sending people across safely, until the scene changes or the time is up.
    protected static void PlayOn(float seconds)
    {
        string scene = Host.Scene;
        for (float t = 0; t < seconds && Host.Scene == scene; t += 0.1f)
        {
            Cross();
            Do("wait 0.1");
        }
    }

    // Sends a waiting person off the curb as a car on the near lane comes up to their way.
    protected static void SendUnderACar()
    {
        for (int frame = 0; frame < 5000 && !game.gameover; frame++)
        {
            foreach (var h in All<human_control>().Where(h => h.state == 1))
                if (All<control_car>().Any(c => c.right && h.transform.position.x - c.transform.position.x is > 2.5f and < 4.5f))
                    Click(h.gameObject);
            Do("wait 0.02");
        }
    }

    // Serves the waves on 127.0.0.1 under /ok/ (anything else is not found); returns the address for WAVES_URL.
    protected string Serve(params string[] waves)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new HttpListener();
        server.Prefixes.Add($"http://127.0.0.1:{port}/");
        server.Start();
        byte[] body = Encoding.UTF8.GetBytes("<waves>" + string.Concat(waves.Select((h, i) =>
            $"<wave id=\"{i}\" ch=\"{h.Split(':')[0]}\" multspeed=\"1\" dmin=\"1000\" dmax=\"1000\" h=\"{h.Split(':')[1]}\"/>")) + "</waves>");
        Task.Run(() =>
        {
            try
            {
                while (true)
                {
                    HttpListenerContext c = server.GetContext();
                    c.Response.StatusCode = c.Request.Url.AbsolutePath.StartsWith("/ok/") ? 200 : 404;
                    c.Response.OutputStream.Write(body);
                    c.Response.Close();
                }
            }
            catch (Exception) { }
        });
        return $"http://127.0.0.1:{port}/ok/";
    }

    HttpListener server;

    // The prefs as the game left them on disk.
    protected Dictionary<string, int> Saved()
    {
        return File.ReadAllLines(prefs).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
    }

    public void Dispose()
    {
        server?.Close();
        File.Delete(prefs);
    }
}
