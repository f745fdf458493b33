// Stand-in for the Unity engine (4.x scripting API), not the engine: its player loop, driven one frame
// at a time by the Host (the example or a test, in the engine's place), and its static services. The
// renderer is not rebuilt: each GUI call, sound, scene load, quit, URL and log writes one line to
// standard output saying what it is.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// All that the engine holds while it runs; Host.Clear starts a new one.
    /// </summary>
    internal class World
    {
        internal readonly List<GameObject> objects = new List<GameObject>();
        internal readonly List<Routine> routines = new List<Routine>();
        internal readonly List<string> log = new List<string>();
        internal readonly List<KeyValuePair<string, Rect>> buttons = new List<KeyValuePair<string, Rect>>();
        internal readonly HashSet<string> heldButtons = new HashSet<string>();
        internal readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
        internal Vector3 mousePosition;
        internal bool mouseReleased, fullScreen, showCursor = true, lockCursor;
        internal int frame, width = 800, height = 600, quality = 3, loadedLevel;
        internal float time, fixedTime, timeScale = 1;
        internal string loadedLevelName = "";
    }

    /// <summary>
    /// A coroutine waiting to go on, or a method called by Invoke.
    /// </summary>
    internal class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal string method;
        internal float due;
        internal int frame;
    }

    /// <summary>
    /// The engine's side, for the example and the tests alone: frames, input and a clean scene.
    /// </summary>
    public static class Host
    {
        internal static World world = new World();
        private static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

        /// <summary>
        /// Every line written since the scene was cleared.
        /// </summary>
        public static IReadOnlyList<string> Log => world.log;

        /// <summary>
        /// Runs one frame of the given length: Start where due, FixedUpdate once for each fixed step
        /// (0.02 s of game time) that has come due, so a short frame may run none and a long one
        /// several, Update, the coroutines and Invokes that are due, LateUpdate and OnGUI. Gives back
        /// the lines the frame wrote.
        /// </summary>
        public static List<string> Frame(float seconds = 0.02f)
        {
            int first = world.log.Count;
            world.frame++;
            world.time += seconds * world.timeScale;
            world.buttons.Clear();
            foreach (var script in Scripts())
                if (script && script.live && !script.started)
                {
                    script.started = true;
                    Call(script, "Start", null);
                }
            for (; world.fixedTime + 0.02f <= world.time; world.fixedTime += 0.02f)
                Each("FixedUpdate");
            Each("Update");
            foreach (var routine in world.routines.ToList())
            {
                if (!routine.owner || (routine.body != null && !routine.owner.gameObject.activeInHierarchy))
                    world.routines.Remove(routine);
                else if (routine.frame < world.frame && world.time >= routine.due)
                {
                    world.routines.Remove(routine);
                    if (routine.body != null)
                        routine.owner.StartCoroutine(routine.body);
                    else
                        Call(routine.owner, routine.method, null);
                }
            }
            Each("LateUpdate");
            Each("OnGUI");
            world.mouseReleased = false;
            return world.log.GetRange(first, world.log.Count - first);
        }

        /// <summary>
        /// Holds a button (as named in the input settings, such as "Use") down or lets it go.
        /// </summary>
        public static void Hold(string buttonName, bool held = true)
        {
            if (held)
                world.heldButtons.Add(buttonName);
            else
                world.heldButtons.Remove(buttonName);
        }

        /// <summary>
        /// Puts the mouse at a screen position (y from the bottom); released makes the next frame the
        /// one in which the left button comes up.
        /// </summary>
        public static void Mouse(Vector2 position, bool released = false)
        {
            world.mousePosition = position;
            world.mouseReleased = released;
        }

        /// <summary>
        /// Releases the mouse over the middle of the GUI button with that text drawn in the last frame.
        /// </summary>
        public static void Click(string buttonText)
        {
            Rect rect = world.buttons.First(b => b.Key == buttonText).Value;
            Mouse(new Vector2(rect.x + rect.width / 2, Screen.height - rect.y - rect.height / 2), true);
        }

        /// <summary>
        /// An empty scene, with time, input, screen, settings and the log as at start.
        /// </summary>
        public static void Clear()
        {
            world = new World();
        }

        internal static void Write(string line)
        {
            Console.WriteLine(line);
            world.log.Add(line);
        }

        private static IEnumerable<MonoBehaviour> Scripts()
        {
            return world.objects.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());
        }

        private static void Each(string methodName)
        {
            foreach (var script in Scripts())
                if (script && script.live && script.started)
                    Call(script, methodName, null);
        }

        /// <summary>
        /// Awake the first time the script's object is active; OnEnable and OnDisable as the script
        /// comes to be active and enabled, and stops being so.
        /// </summary>
        internal static void Refresh(GameObject gameObject)
        {
            foreach (var component in gameObject.components.ToList())
                Refresh(component);
            foreach (var child in gameObject.transform.children.ToList())
                Refresh(child.gameObject);
        }

        internal static void Refresh(Component component)
        {
            if (!(component is MonoBehaviour script) || script.destroyed)
                return;
            if (!script.awoken && script.gameObject.activeInHierarchy)
            {
                script.awoken = true;
                Call(script, "Awake", null);
            }
            bool live = script.gameObject.activeInHierarchy && script.enabled && !script.destroyed;
            if (live != script.live)
            {
                script.live = live;
                Call(script, live ? "OnEnable" : "OnDisable", null);
            }
        }

        /// <summary>
        /// Calls the script's method of that name, public or not, declared on its class or a base,
        /// with the value when it takes one. False when it has none.
        /// </summary>
        internal static bool Call(MonoBehaviour script, string methodName, object value)
        {
            var key = (script.GetType(), methodName, value != null);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                var found = new List<MethodInfo>();
                for (Type type = script.GetType(); type != null; type = type.BaseType)
                    found.AddRange(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == methodName && m.GetParameters().Length <= 1));
                method = methods[key] = found.FirstOrDefault(m => m.GetParameters().Length == (value != null ? 1 : 0)) ?? found.FirstOrDefault();
            }
            if (method == null)
                return false;
            object[] arguments = method.GetParameters().Length == 1 ? new[] { value } : null;
            if (method.Invoke(script, BindingFlags.DoNotWrapExceptions, null, arguments, null) is IEnumerator routine)
                script.StartCoroutine(routine);
            return true;
        }
    }

    public static class Time
    {
        public static float time => Host.world.time;

        public static float timeScale
        {
            get { return Host.world.timeScale; }
            set { Host.world.timeScale = value; }
        }
    }

    public static class Input
    {
        public static Vector3 mousePosition => Host.world.mousePosition;

        public static bool GetButton(string buttonName) => Host.world.heldButtons.Contains(buttonName);

        public static bool GetMouseButtonUp(int button) => button == 0 && Host.world.mouseReleased;
    }

    public static class Screen
    {
        public static int width => Host.world.width;
        public static int height => Host.world.height;

        public static bool fullScreen
        {
            get { return Host.world.fullScreen; }
            set { Host.world.fullScreen = value; }
        }

        public static bool showCursor
        {
            get { return Host.world.showCursor; }
            set { Host.world.showCursor = value; }
        }

        public static bool lockCursor
        {
            get { return Host.world.lockCursor; }
            set { Host.world.lockCursor = value; }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Host.world.width = width;
            Host.world.height = height;
            Host.world.fullScreen = fullscreen;
            Host.Write("Screen.SetResolution " + width + "x" + height);
        }
    }

    /// <summary>
    /// No scenes are built here: a load is written down and told, and the objects stay.
    /// </summary>
    public static class Application
    {
        public static int loadedLevel => Host.world.loadedLevel;
        public static string loadedLevelName => Host.world.loadedLevelName;

        public static void LoadLevel(string name)
        {
            Host.world.loadedLevelName = name;
            Host.Write("Application.LoadLevel \"" + name + "\"");
        }

        public static void LoadLevel(int index)
        {
            Host.world.loadedLevel = index;
            Host.Write("Application.LoadLevel " + index);
        }

        public static void Quit()
        {
            Host.Write("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            Host.Write("Application.OpenURL " + url);
        }
    }

    public static class PlayerPrefs
    {
        public static int GetInt(string key) => Host.world.prefs.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            Host.world.prefs[key] = value;
        }
    }

    /// <summary>
    /// Six quality levels, 0 (Fastest) to 5 (Fantastic).
    /// </summary>
    public static class QualitySettings
    {
        public static int GetQualityLevel() => Host.world.quality;

        public static void SetQualityLevel(int index)
        {
            Host.world.quality = Math.Clamp(index, 0, 5);
        }

        public static void IncreaseLevel()
        {
            SetQualityLevel(Host.world.quality + 1);
        }

        public static void DecreaseLevel()
        {
            SetQualityLevel(Host.world.quality - 1);
        }
    }

    public static class Debug
    {
        public static void LogWarning(object message)
        {
            Host.Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Host.Write("Error: " + message);
        }
    }

    /// <summary>
    /// Immediate-mode GUI: each call writes what it would draw; a button is true in the frame the
    /// mouse button comes up inside it.
    /// </summary>
    public static class GUI
    {
        public static bool Button(Rect position, string text)
        {
            Host.world.buttons.Add(new KeyValuePair<string, Rect>(text, position));
            Host.Write("GUI.Button \"" + text + "\" " + position);
            Vector3 mouse = Host.world.mousePosition;
            return Host.world.mouseReleased && position.Contains(new Vector2(mouse.x, Screen.height - mouse.y));
        }

        public static void Box(Rect position, string text, GUIStyle style)
        {
            Host.Write("GUI.Box \"" + text + "\" " + position);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Host.Write("GUI.Label \"" + text + "\" " + position);
        }

        public static void DrawTexture(Rect position, Texture2D image)
        {
            Host.Write("GUI.DrawTexture " + image?.name + " " + position);
        }
    }
}
