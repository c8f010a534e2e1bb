// Stand-in for the Unity player loop, 2D physics, input, PlayerPrefs and scene loading, as
// ../shared/design.md lays them out; the host (example/, tests) registers scenes and feeds input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static bool quit;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour target, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double time;
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static int loaded;
        static int pending = -1;
        static double fixedTime;

        public static void AddScene(int index, string name, Action build) => scenes[index] = (name, build);

        internal static void Request(string name) => pending = scenes.First(s => s.Value.name == name).Key;
        internal static void Request(int index) => pending = index;

        /// <summary>
        /// Drops the old scene with its pending Invokes, runs the builder, then Awake on each behaviour
        /// and Start on each enabled one.
        /// </summary>
        public static void Load(int index)
        {
            objects.Clear();
            invokes.Clear();
            touching.Clear();
            loaded = index;
            pending = -1;
            scenes[index].build();
            foreach (MonoBehaviour b in Behaviours())
            {
                Send(b, "Awake");
            }
            StartNew();
        }

        static void StartNew()
        {
            foreach (MonoBehaviour b in Behaviours(true).Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
        }

        /// <summary>
        /// The components of the active objects, in the order they were made.
        /// </summary>
        static IEnumerable<Component> Live => objects.Where(o => o.activeSelf).SelectMany(o => o.components);

        public static Object Find(Type type) => Live.FirstOrDefault(type.IsInstanceOfType);

        static List<MonoBehaviour> Behaviours(bool enabledOnly = false) => Live.OfType<MonoBehaviour>().Where(b => b.enabled || !enabledOnly).ToList();

        static bool Send(Component target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            return method != null;
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)) && !quit; i++)
            {
                Frame();
            }
        }

        /// <summary>
        /// One frame: Start for behaviours enabled since, Update, fixed steps each followed by
        /// physics, due Invokes, then a scene load asked for during the frame.
        /// </summary>
        public static void Frame()
        {
            float scaled = FrameTime * Time.timeScale;
            StartNew();
            Time.deltaTime = scaled;
            // Update runs before this frame's fixed steps and physics, unlike Unity, whose player
            // loop runs FixedUpdate and physics ahead of Update.
            foreach (MonoBehaviour b in Behaviours(true))
            {
                Send(b, "Update");
            }
            for (fixedTime += scaled; fixedTime >= FrameTime - 1e-6; fixedTime -= FrameTime)
            {
                Time.deltaTime = FrameTime;
                foreach (MonoBehaviour b in Behaviours(true))
                {
                    Send(b, "FixedUpdate");
                }
                PhysicsStep();
            }
            Time.deltaTime = scaled;
            time += scaled;
            while (invokes.Count > 0 && invokes.Min(i => i.due) <= time + 1e-6)
            {
                var due = invokes.OrderBy(i => i.due).First();
                invokes.Remove(due);
                if (!Send(due.target, due.method))
                {
                    Debug.Log("error: " + due.target.GetType().Name + "." + due.method + " couldn't be called");
                }
            }
            if (pending >= 0)
            {
                Load(pending);
            }
        }

        /// <summary>
        /// Moves each rigidbody by its velocity, slowed by drag and resting below 0.01, and sends
        /// OnTriggerEnter2D to both objects when its box first overlaps another box.
        /// </summary>
        static void PhysicsStep()
        {
            List<Collider2D> boxes = Live.OfType<Collider2D>().ToList();
            foreach (Rigidbody2D body in Live.OfType<Rigidbody2D>().ToList())
            {
                body.transform.position += (Vector3)(body.velocity * FrameTime);
                body.velocity = body.velocity * (1f / (1f + FrameTime * body.drag));
                if (body.velocity.magnitude < 0.01f)
                {
                    body.velocity = Vector2.zero;
                }
                Collider2D own = body.GetComponent<Collider2D>();
                foreach (Collider2D other in boxes.Where(c => own && c != own))
                {
                    Vector3 d = other.transform.position - own.transform.position;
                    // Every overlap of two boxes counts, with no trigger flag and no collision
                    // response, so bodies pass through each other. In Unity, only a contact
                    // involving a collider set as a trigger sends OnTriggerEnter2D, and solid
                    // colliders collide.
                    bool overlap = Math.Abs(d.x) < (own.size.x + other.size.x) / 2 && Math.Abs(d.y) < (own.size.y + other.size.y) / 2;
                    if (!overlap)
                    {
                        touching.Remove((own, other));
                    }
                    else if (touching.Add((own, other)))
                    {
                        own.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, "OnTriggerEnter2D", other));
                        other.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Send(b, "OnTriggerEnter2D", own));
                    }
                }
            }
        }
    }

    public enum KeyCode { UpArrow, DownArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>
    /// Input as the host sets it for the next frame.
    /// </summary>
    public static class Input
    {
        public static bool touchSupported, mouseDown, mouseHeld;
        public static float scroll;
        public static Vector3 mousePosition;
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static List<Touch> touches = new List<Touch>();

        public static int touchCount => touches.Count;

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// The button number is ignored and every button reads the one mouse flag, unlike Unity,
        /// which tells the buttons apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseDown;
        public static bool GetMouseButton(int button) => mouseHeld;
        /// <summary>
        /// Any axis name other than the scroll wheel gives 0, unlike Unity, which reads each axis
        /// set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;
        public static Touch GetTouch(int index) => touches[index];
    }

    /// <summary>
    /// Kept in a file under the user's application-data folder, so values last between starts.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string Path => System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "MiniGolf", "prefs.txt");

        static Dictionary<string, string> Values => values ??= File.Exists(Path)
            ? File.ReadAllLines(Path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static string GetString(string key, string defaultValue = "") => Values.GetValueOrDefault(key, defaultValue);
        public static int GetInt(string key) => int.TryParse(GetString(key), out int v) ? v : 0;
        /// <summary>
        /// Each change is written to the file at once, unlike Unity, which keeps changes in memory
        /// until PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        public static void SetInt(string key, int value) => SetString(key, value.ToString());
        public static void DeleteAll() { Values.Clear(); Save(); }

        static void Save()
        {
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(Path));
            File.WriteAllLines(Path, Values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum RuntimePlatform { LinuxPlayer, WebGLPlayer }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static int loadedLevel => Engine.loaded;

        public static void LoadLevel(int index) => Engine.Request(index);

        public static void OpenURL(string url) => Debug.Log("open url: " + url);

        public static void Quit()
        {
            Debug.Log("quit");
            // This only sets the flag that ends Main's loop and Engine.Run, unlike Unity, which
            // closes the player.
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.Request(sceneName);
    }
}
