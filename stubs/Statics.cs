// Stand-in for the Unity engine (namespace UnityEngine): screen, mouse, time, random numbers, maths, saved prefs,
// scene loading, addresses and the WWW download.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Input
    {
        public static Vector3 mousePosition => Host.mouse;
        public static bool GetMouseButton(int button) => button == 0 && Host.pressed;
        public static bool GetMouseButtonDown(int button) => button == 0 && Host.pressed && !Host.wasPressed;
        public static bool GetMouseButtonUp(int button) => button == 0 && !Host.pressed && Host.wasPressed;
    }

    // Fixed frames: the time moves on by deltaTime each frame.
    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Every frame counts as exactly 0.02 seconds here, while Unity's deltaTime is the real
        /// time the last frame took.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public static class Random
    {
        internal static System.Random numbers = new System.Random();
        public static int Range(int min, int max) => max > min ? numbers.Next(min, max) : min;
        public static float Range(float min, float max) => min + (float)numbers.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    // A plain key=value text file; its path is the setting UNITY_PLAYERPREFS (playerprefs.txt by default).
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string path => Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.txt";

        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static void DeleteAll() => Values.Clear();
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        internal static void Forget() => values = null;
    }

    public static class Application
    {
        public static string loadedLevelName => Host.Scene;
        public static int loadedLevel => Host.SceneIndex;
        public static void LoadLevel(string name) => Host.Request(Host.SceneNumber(name));
        public static void LoadLevel(int index) => Host.Request(index);
        public static void OpenURL(string url) => Host.Print("open url: " + url);
    }

    public static class Debug
    {
        /// <summary>
        /// Draws nothing, whereas Unity shows the line in the editor's scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
    }

    // Fetches the address (http, https or file) when made; error is set when that fails.
    public class WWW
    {
        public string text { get; }
        public string error { get; }

        /// <summary>
        /// The download finishes inside the constructor and blocks until then, unlike Unity's WWW,
        /// which loads in the background while the caller yields on it.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile) text = File.ReadAllText(uri.LocalPath);
                else
                {
                    using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                    using HttpResponseMessage response = client.GetAsync(uri).Result;
                    if (response.IsSuccessStatusCode) text = response.Content.ReadAsStringAsync().Result;
                    else error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = e.GetBaseException().Message; }
            Host.Print("www: " + url + (error == null ? "" : " failed: " + error));
        }
    }
}
