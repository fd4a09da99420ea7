// Stand-in for the Unity engine (namespace UnityEngine): the built-in components and assets the scripts use,
// the orthographic camera and the 2D physics (box colliders, raycasts, bodies moved by their velocity).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class AudioClip : Object { public float length; }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Renderer : Component
    {
        public string sortingLayerName = "Default";
        public int sortingOrder;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1);
    }

    public class TextMesh : Component { public string text; }

    // Triggers and bools are kept so that they can be read; nothing is animated.
    public class Animator : Component
    {
        readonly HashSet<string> triggers = new HashSet<string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// A name that was never set gives false here without a message, while Unity also logs a
        /// warning that the parameter does not exist.
        /// </summary>
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        public bool Triggered(string name) => triggers.Contains(name);
    }

    // Sounds are printed; a clip plays for its length, or until stopped when the source loops.
    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        bool playing;
        float started;

        public bool isPlaying => playing && (loop || clip != null && Time.time < started + clip.length);

        public void Play()
        {
            playing = true;
            started = Time.time;
            Host.Print("sound: " + clip?.name);
        }

        public void Stop()
        {
            if (isPlaying) Host.Print("sound stopped: " + clip?.name);
            playing = false;
        }

        /// <summary>
        /// Only the clip's name is printed, so the position and volume are ignored; Unity instead
        /// creates a temporary object at that point that plays the clip and then removes itself.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) => Host.Print("sound: " + clip?.name);
    }

    public class Camera : Component
    {
        public float orthographicSize = 5;
        public static Camera main => Host.Live().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
        float unit => 2 * orthographicSize / Screen.height;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3((w.x - c.x) / unit + Screen.width / 2f, (w.y - c.y) / unit + Screen.height / 2f, w.z - c.z);
        }
    }

    public class Rigidbody2D : Component { public Vector2 velocity; }

    // A box of the given size around the object's place (times its scale).
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        internal (Vector2 min, Vector2 max) Box()
        {
            Vector3 p = transform.position, s = transform.lossyScale;
            float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
            return (new Vector2(p.x - hx, p.y - hy), new Vector2(p.x + hx, p.y + hy));
        }

        // Where along the ray the box is met (0 when the origin is inside), or null.
        internal float? Hit(Vector2 origin, Vector2 direction, float distance)
        {
            var (min, max) = Box();
            float length = (float)Math.Sqrt(direction.x * direction.x + direction.y * direction.y);
            float near = 0, far = length == 0 ? 0 : distance;
            float[] o = { origin.x, origin.y }, d = { direction.x, direction.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (length == 0 || d[axis] == 0)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis]) return null;
                    continue;
                }
                float step = d[axis] / length;
                float t1 = (lo[axis] - o[axis]) / step, t2 = (hi[axis] - o[axis]) / step;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return null;
            }
            return near;
        }

        internal bool Overlaps(Collider2D other)
        {
            var (a, b) = Box();
            var (c, d) = other.Box();
            return a.x < d.x && c.x < b.x && a.y < d.y && c.y < b.y;
        }
    }

    public struct ContactPoint2D { public Vector2 point; }

    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform => collider?.transform;
    }

    public static class Physics2D
    {
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity) =>
            RaycastAll(origin, direction, distance).FirstOrDefault();

        // The colliders on the segment, nearest first (those under the point nearest the camera first).
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity) =>
            Host.Colliders().Select(c => (c, at: c.Hit(origin, direction, distance))).Where(h => h.at != null)
                .OrderBy(h => h.at).ThenBy(h => h.c.transform.position.z)
                .Select(h => new RaycastHit2D { collider = h.c }).ToArray();

        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        // Bodies move by their velocity; those that come to overlap another solid collider are told once, both sides.
        internal static void Step()
        {
            var bodies = Host.Live().Select(g => g.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList();
            foreach (var body in bodies)
                body.transform.position = body.transform.position + (Vector3)(body.velocity * Time.deltaTime);
            var solid = Host.Colliders().Where(c => !c.isTrigger).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (var a in solid.Where(c => c.GetComponent<Rigidbody2D>() != null))
                foreach (var b in solid.Where(c => c.gameObject != a.gameObject && a.Overlaps(c)))
                {
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    if (!now.Add(pair) || touching.Contains(pair)) continue;
                    var (min, max) = a.Box();
                    var (c, d) = b.Box();
                    var point = new Vector2((Math.Max(min.x, c.x) + Math.Min(max.x, d.x)) / 2, (Math.Max(min.y, c.y) + Math.Min(max.y, d.y)) / 2);
                    var contacts = new[] { new ContactPoint2D { point = point } };
                    Host.Call(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = contacts });
                    Host.Call(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = contacts });
                }
            touching = now;
        }

        internal static void Reset() => touching.Clear();
    }
}
