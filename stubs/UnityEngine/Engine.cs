// Stand-in for the game engine: the frame loop, messages, time, input, application paths,
// resources and the console log. Engine, Input.Press/Hold and Engine.Shutdown are this stand-in's
// own host-facing calls, used by the start in place of the engine's player loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

        public static bool QuitRequested { get; internal set; }

        // One frame of 1/60 s: pending Starts, a physics step, Update, coroutines, then the keys
        // pressed for this frame are released.
        public static void Frame()
        {
            Time.Advance();
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.awoken && !b.started && b.enabled))
            {
                if (!b) continue;
                b.started = true;
                Send(b, "Start");
            }
            if (Time.deltaTime > 0f) Physics.Step(Time.deltaTime);
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.started))
                if (b && b.enabled && b.gameObject.activeInHierarchy) Send(b, "Update");
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                foreach (var routine in b.routines.ToList())
                    if (b && b.gameObject.activeInHierarchy && b.routines.Contains(routine) && !routine.MoveNext()) b.routines.Remove(routine);
            Input.EndFrame();
        }

        // Destroys every object, so each OnDestroy runs, and leaves the engine ready for a new scene.
        public static void Shutdown()
        {
            foreach (GameObject go in objects.Where(o => o.transform.parent == null).ToList()) go.DestroyTree();
            objects.Clear();
            Physics.Clear();
            Input.EndFrame();
            QuitRequested = false;
            Time.timeScale = 1f;
        }

        internal static List<T> Live<T>()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToList();
        }

        // Awake for every behaviour not yet awoken in an object that is active in the hierarchy.
        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour b in go.Tree().SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
            {
                if (b.awoken || !b.gameObject.activeInHierarchy) continue;
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        internal static void SendToObject(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                if (b && b.awoken) Send(b, message, arg);
        }

        // Calls the most derived declaration of the message, public or not; an exception is written
        // to the console and the frame goes on.
        internal static void Send(MonoBehaviour b, string message, object arg = null)
        {
            MethodInfo method = Find(b.GetType(), message);
            if (method == null) return;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        static MethodInfo Find(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            MethodInfo method;
            if (messages.TryGetValue(key, out method)) return method;
            for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message);
            return messages[key] = method;
        }
    }

    public static class Time
    {
        static double realtime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get { return (float)realtime; } }

        internal static void Advance()
        {
            realtime += 1.0 / 60.0;
            deltaTime = timeScale / 60f;
        }
    }

    public enum KeyCode { Return, Escape, Space, UpArrow, LeftArrow, RightArrow, F1, F12 }

    public static class Input
    {
        static readonly Dictionary<KeyCode, int> held = new Dictionary<KeyCode, int>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key) { return held.ContainsKey(key); }
        public static bool GetKeyDown(KeyCode key) { return pressed.Contains(key); }

        // Presses the key for the next frame.
        public static void Press(KeyCode key) { Hold(key, 1); }

        // Presses the key and holds it down for the next frames.
        public static void Hold(KeyCode key, int frames)
        {
            pressed.Add(key);
            held[key] = frames;
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            foreach (KeyCode key in held.Keys.ToList())
                if (--held[key] <= 0) held.Remove(key);
        }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Application
    {
        static string persistentPath;

        public static string companyName { get { return "Company"; } }
        public static string productName { get { return "Game"; } }

        // The running program's folder unless set; the build copies the level files to its Resources.
        public static string dataPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');

        public static string persistentDataPath
        {
            get
            {
                if (persistentPath == null)
                {
                    persistentPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), companyName, productName);
                    Directory.CreateDirectory(persistentPath);
                }
                return persistentPath;
            }
            set { persistentPath = value; }
        }

        public static void Quit() { Engine.QuitRequested = true; }

        // Nothing is rendered: the file is a blank 1x1 PNG.
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR4nGNgAAIAAAUAAXpeqz8AAAAASUVORK5CYII="));
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        // Reads dataPath/Resources/<path>.* as UTF-8 text; null when there is none.
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "Resources");
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, path + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset(File.ReadAllText(file, Encoding.UTF8)) { name = path } as T;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
