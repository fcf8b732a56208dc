// Stand-in for the Unity engine's frame loop and services, with only what the game's scripts and
// the host use. Not the engine: written from the scripts' calls. The host builds the objects and
// calls Engine.Frame once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        static int frame;

        // OpenURL, Quit, Debug.Log and print come out here.
        public static Action<string> Report = Console.WriteLine;
        public static bool quitRequested;
        public static readonly List<GUI.Drawn> drawn = new List<GUI.Drawn>();

        public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

        // Empties the scene and resets the engine's own state, as at a launch.
        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            drawn.Clear();
            quitRequested = false;
            Time.Reset();
            Physics.gravity = new Vector3(0, -9.81f, 0);
            RenderSettings.fogDensity = 0;
            Input.acceleration = Vector3.zero;
        }

        public static void Frame(float seconds)
        {
            frame++;
            Time.Advance(seconds);
            foreach (GameObject go in objects.ToArray())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null || !go.activeInHierarchy) continue;
                // Bodies only fall under gravity, moved once per frame; unlike Unity's physics
                // there are no collisions, drag or fixed timestep.
                body.velocity = body.velocity + Physics.gravity * Time.deltaTime;
                go.transform.position = go.transform.position + body.velocity * Time.deltaTime;
            }
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours(b => !b.started)).Count > 0)
            {
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in Behaviours(b => b.started)) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.frame != frame && c.resumeAt <= Time.now && objects.Contains(c.owner.gameObject)) Step(c);
            }
            coroutines.RemoveAll(c => c.done || !objects.Contains(c.owner.gameObject));
            // As in the engine, OnGUI runs once for each event, each after a layout pass: a tap's
            // mouse down and up, then the repaint.
            drawn.Clear();
            EventType[] events = GUI.tap == null ? new[] { EventType.Repaint } : new[] { EventType.MouseDown, EventType.MouseUp, EventType.Repaint };
            foreach (EventType e in events)
            {
                foreach (EventType pass in new[] { EventType.Layout, e })
                {
                    Event.current.type = pass;
                    foreach (MonoBehaviour b in Behaviours(b => b.started)) Send(b, "OnGUI");
                }
            }
            Input.Clear();
        }

        // A tap at a screen point (from the top left) for the next frame.
        public static void Tap(float x, float y)
        {
            Input.mouseDown = true;
            Input.mousePosition = new Vector3(x, Screen.height - y, 0);
            GUI.tap = new Vector2(x, y);
        }

        public static void Key(KeyCode key) { Input.keyDown = key; }

        // The toucher's behaviours get OnTriggerEnter where both colliders are enabled and both objects active.
        public static bool Touch(GameObject toucher, GameObject other)
        {
            Collider mine = toucher.collider, theirs = other.collider;
            // Unlike Unity, only the toucher's behaviours are told, neither collider needs to be a
            // trigger, and no Rigidbody is required.
            if (mine == null || theirs == null || !mine.enabled || !theirs.enabled || !toucher.activeInHierarchy || !other.activeInHierarchy) return false;
            foreach (Component c in toucher.components.ToArray())
            {
                if (c is MonoBehaviour) Send((MonoBehaviour)c, "OnTriggerEnter", theirs);
            }
            return true;
        }

        static List<MonoBehaviour> Behaviours(Predicate<MonoBehaviour> which)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    var b = c as MonoBehaviour;
                    if (b != null && b.enabled && which(b)) list.Add(b);
                }
            }
            return list;
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            string key = b.GetType().FullName + "." + message;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                messages[key] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(b, args);
                if (result is IEnumerator) StartCoroutine(b, (IEnumerator)result);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine to its next yield and notes when it goes on.
        static void Step(Coroutine c)
        {
            c.frame = frame;
            try
            {
                c.done = !c.routine.MoveNext();
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.Log(e);
            }
            var wait = c.done ? null : c.routine.Current as WaitForSeconds;
            c.resumeAt = wait == null ? Time.now : Time.now + wait.seconds;
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Downloads its URL over HTTP when made, so it has finished when a coroutine yields it. A failed
    // download leaves the text empty.
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public readonly string text = string.Empty, error;
        public readonly Texture2D texture = new Texture2D();

        public WWW(string url)
        {
            try
            {
                // The download blocks the frame until it ends or the 10 s timeout passes; Unity's
                // WWW loads in the background and reports through isDone.
                texture.bytes = client.GetByteArrayAsync(url).GetAwaiter().GetResult();
                text = System.Text.Encoding.UTF8.GetString(texture.bytes);
            }
            catch (HttpRequestException e)
            {
                error = e.Message;
            }
            catch (TaskCanceledException e)
            {
                error = e.Message;
            }
        }
    }

    public static class Time
    {
        internal static double now;
        public static float time { get { return (float)now; } }
        public static float deltaTime;
        public static float timeScale = 1;

        internal static void Reset() { now = 0; deltaTime = 0; timeScale = 1; }
        internal static void Advance(float seconds)
        {
            deltaTime = seconds * timeScale;
            now += (double)seconds * timeScale;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed values that code may assign; Unity reports the real window size here, read-only.
        /// </summary>
        public static int width = 720, height = 1280;
    }

    public static class Input
    {
        internal static bool mouseDown;
        internal static KeyCode keyDown;
        public static Vector3 mousePosition;
        public static Vector3 acceleration;

        /// <summary>
        /// Only button 0 is ever reported down; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
        internal static void Clear() { mouseDown = false; keyDown = KeyCode.None; GUI.tap = null; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public static class RenderSettings
    {
        public static float fogDensity;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Report(Convert.ToString(message)); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Engine.Report("OpenURL " + url); }
        /// <summary>
        /// Only raises the flag; frames keep running until the host checks it, whereas Unity's
        /// player would exit.
        /// </summary>
        public static void Quit() { Engine.Report("Quit"); Engine.quitRequested = true; }
    }

    // Keeps its ints in a plain file of key=value lines, so they last from one launch to the next.
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, int> values;

        public static string path { get { return file; } set { file = value; values = null; } }

        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            if (!File.Exists(file)) return values;
            foreach (string line in File.ReadAllLines(file))
            {
                int split = line.IndexOf('=');
                if (split > 0) values[line.Substring(0, split)] = int.Parse(line.Substring(split + 1));
            }
            return values;
        }

        public static int GetInt(string key)
        {
            int value;
            return Values().TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            // The file already holds an unchanged value, so only a change is written.
            int old;
            if (Values().TryGetValue(key, out old) && old == value) return;
            values[key] = value;
            var lines = new List<string>();
            foreach (KeyValuePair<string, int> pair in values) lines.Add(pair.Key + "=" + pair.Value);
            // Each change is written to disk at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllLines(file, lines);
        }
    }
}
