// Stand-in for Unity's player loop, stepped by the host one fixed frame at a time, and for the
// engine's static services: Time, Input, Application, Random, Debug, RenderSettings, PlayerPrefs
// and Resources.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float frameTime = 1f / 30;
        public static List<GameObject> scene = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();

        class Routine { public MonoBehaviour owner; public IEnumerator it; public int frame; }
        static List<Routine> routines = new List<Routine>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();
        static int frame;

        /// <summary>Takes a template and its children out of the frame loop; its copies join it.</summary>
        public static void Prefab(GameObject template)
        {
            scene.Remove(template);
            foreach (Transform child in template.transform.children) { Prefab(child.gameObject); }
        }

        public static void Clear()
        {
            scene.Clear();
            destroys.Clear();
            routines.Clear();
            touching.Clear();
        }

        public static void Run(float seconds)
        {
            for (long frames = (long)System.Math.Round(seconds / frameTime); frames > 0; frames--) { Step(); }
        }

        /// <summary>
        /// One frame: trigger overlaps, Start for new scripts, Update, coroutines, end-of-frame
        /// coroutines, then destroys and a level load.
        /// </summary>
        public static void Step()
        {
            frame++;
            // Unlike Unity, where deltaTime follows real frame time, every frame here lasts
            // exactly frameTime times timeScale; "wait 0.5" runs 15 frames of 1/30 s.
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.NextFrame();
            Triggers();

            List<Component> live = new List<Component>();
            foreach (GameObject go in scene)
            {
                if (go.activeInHierarchy) { live.AddRange(go.components.Where(c => c is MonoBehaviour)); }
            }
            foreach (Component c in live)
            {
                // Only Start and Update are called here; Unity also calls Awake, FixedUpdate,
                // LateUpdate, OnDisable and OnDestroy, which this loop never does.
                if (!c.started) { c.started = true; Call(c, "Start"); }
            }
            foreach (Component c in live) { Call(c, "Update"); }

            Resume(false);
            Resume(true);

            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value <= Time.time) { destroys.Remove(d); Remove(d.Key); }
            }
            if (Application.loadLevel >= 0)
            {
                int level = Application.loadLevel;
                Application.loadLevel = -1;
                Clear();
                Application.levels[level]();
            }
        }

        /// <summary>Calls a method by name, private ones too, as Unity does; says whether there was one.</summary>
        internal static bool Call(Component c, string name, Collider2D other = null)
        {
            MethodInfo m;
            if (!methods.TryGetValue((c.GetType(), name), out m))
            {
                System.Type[] types = other == null ? System.Type.EmptyTypes : new[] { typeof(Collider2D) };
                m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, types, null);
                methods[(c.GetType(), name)] = m;
            }
            if (m != null) { m.Invoke(c, other == null ? null : new object[] { other }); }
            return m != null;
        }

        internal static void Remap(Component c, Dictionary<object, object> map)
        {
            for (System.Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c), copy;
                    if (value != null && map.TryGetValue(value, out copy)) { f.SetValue(c, copy); }
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator it)
        {
            Routine r = new Routine { owner = owner, it = it, frame = frame };
            if (it.MoveNext()) { routines.Add(r); }
        }

        /// <summary>
        /// A routine resumes once a frame at most: waiting on null or WaitForSeconds from the next
        /// frame on, on WaitForEndOfFrame at the end of this one.
        /// </summary>
        static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToArray())
            {
                object wait = r.it.Current;
                WaitForSeconds seconds = wait as WaitForSeconds;
                bool ready = endOfFrame ? wait is WaitForEndOfFrame
                    : !(wait is WaitForEndOfFrame) && r.frame < frame && (seconds == null || Time.time >= seconds.until);
                if (!ready) { continue; }
                r.frame = frame;
                if (!r.it.MoveNext()) { routines.Remove(r); }
            }
        }

        static void Remove(Object obj)
        {
            Component c = obj as Component;
            if (c != null) { c.gameObject.components.Remove(c); return; }
            GameObject go = (GameObject)obj;
            go.transform.parent = null;
            Forget(go);
        }

        static void Forget(GameObject go)
        {
            scene.Remove(go);
            routines.RemoveAll(r => r.owner.gameObject == go);
            foreach (Transform child in go.transform.children) { Forget(child.gameObject); }
        }

        /// <summary>OnTriggerEnter2D goes to both objects when two active boxes start to overlap.</summary>
        static void Triggers()
        {
            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            foreach (GameObject go in scene)
            {
                BoxCollider2D box = go.GetComponent<BoxCollider2D>();
                if (box != null && go.activeInHierarchy) { boxes.Add(box); }
            }
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    // Unlike Unity, which needs a Rigidbody2D on one side and isTrigger set for a
                    // trigger message, any two active boxes here trigger; rotation and scale are
                    // ignored, and only the first BoxCollider2D on an object counts.
                    if (!Overlap(boxes[i], boxes[j])) { continue; }
                    now.Add((boxes[i], boxes[j]));
                    if (touching.Contains((boxes[i], boxes[j]))) { continue; }
                    Enter(boxes[i], boxes[j]);
                    Enter(boxes[j], boxes[i]);
                }
            }
            touching = now;
        }

        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            return System.Math.Abs(pa.x + a.center.x - pb.x - b.center.x) * 2 < a.size.x + b.size.x
                && System.Math.Abs(pa.y + a.center.y - pb.y - b.center.y) * 2 < a.size.y + b.size.y;
        }

        static void Enter(BoxCollider2D to, BoxCollider2D other)
        {
            foreach (Component c in to.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour) { Call(c, "OnTriggerEnter2D", other); }
            }
        }
    }

    /// <summary>Game time: deltaTime is the frame's length times timeScale, and time adds it up.</summary>
    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    public enum KeyCode { Space, A, D, T, Y, U }

    public static class Input
    {
        static HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();

        /// <summary>The host presses a key; GetKeyDown is true for it in the next frame.</summary>
        public static void Press(KeyCode key) { pressed.Add(key); }
        internal static void NextFrame() { down = pressed; pressed = new HashSet<KeyCode>(); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public static class Application
    {
        public static List<System.Action> levels = new List<System.Action>();
        internal static int loadLevel = -1;

        /// <summary>The scene is thrown away at the end of the frame and built again by the level's builder.</summary>
        public static void LoadLevel(int index) { loadLevel = index; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
        /// <summary>
        /// Unity's float Range can return max itself; here max is never reached.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    /// <summary>Kept in a file in the home folder, written on every change, so it outlives the program.</summary>
    public static class PlayerPrefs
    {
        static string _file = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".carrunner-prefs");
        static Dictionary<string, string> prefs;

        /// <summary>Pointing it at another file reads the preferences from there.</summary>
        public static string file { get { return _file; } set { _file = value; prefs = null; } }

        static Dictionary<string, string> Prefs()
        {
            return prefs = prefs ?? (File.Exists(_file) ? File.ReadAllLines(_file) : new string[0])
                .Select(line => line.Split('\t', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1]);
        }

        static void Save() { File.WriteAllLines(_file, Prefs().Select(p => p.Key + "\t" + p.Value)); }

        public static int GetInt(string key)
        {
            int number;
            return int.TryParse(GetString(key), out number) ? number : 0;
        }
        public static string GetString(string key) { return Prefs().GetValueOrDefault(key, ""); }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static void SetString(string key, string value) { Prefs()[key] = value; Save(); }
        public static void DeleteAll() { Prefs().Clear(); Save(); }
    }

    /// <summary>Reads the Resources folder beside the program: a .obj file is a Mesh, a .png a Texture.</summary>
    public static class Resources
    {
        static string root = Path.Combine(System.AppContext.BaseDirectory, "Resources");

        public static Object[] LoadAll(string path, System.Type type)
        {
            string dir = Path.Combine(root, path);
            if (!Directory.Exists(dir)) { return new Object[0]; }
            return Directory.GetFiles(dir).OrderBy(f => f, System.StringComparer.Ordinal)
                .Select(f => Asset(f, Path.GetExtension(f))).Where(type.IsInstanceOfType).ToArray();
        }

        public static Object Load(string path, System.Type type)
        {
            return LoadAll(Path.GetDirectoryName(path), type).FirstOrDefault(a => a.name == Path.GetFileName(path));
        }

        static Object Asset(string file, string ext)
        {
            Object asset = ext == ".obj" ? new Mesh() : ext == ".png" ? new Texture() : new Object();
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }
    }
}
