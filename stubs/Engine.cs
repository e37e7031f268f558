// A plain stand-in for the Unity engine, not the engine: the frame loop, messages by name, scenes,
// time, input, screen, cursor, quit and the log.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part that the host drives: the build list, loading a scene, and one frame.
    /// </summary>
    public static class Engine
    {
        public const float Step = 0.02f;
        public static Action<string> Print = Console.WriteLine;
        public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        public static int sceneIndex = -1;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static double now;
        internal static int frame;
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int pendingScene = -1;
        static bool awake;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Objects => objects;

        /// <summary>
        /// Drops the old scene, builds the new one in code, then awakens its active objects.
        /// </summary>
        public static void Load(int index)
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            touching.Clear();
            awake = false;
            pendingScene = -1;
            sceneIndex = index;
            Print($"[scene] {index} {scenes[index].name} loaded");
            if (scenes[index].build == null)
            {
                Print($"[scene] {scenes[index].name} is not built yet");
                return;
            }
            scenes[index].build();
            awake = true;
            AwakeActive();
        }

        internal static void LoadAtEndOfFrame(int index) => pendingScene = index;

        internal static void AwakeActive()
        {
            if (!awake) return;
            foreach (GameObject go in objects.ToList())
            {
                if (!go.activeInHierarchy) continue;
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (b.awoken) continue;
                    b.awoken = true;
                    Send(b, "Awake");
                }
            }
        }

        /// <summary>
        /// One frame: triggers, Start, Update, coroutines, destroyed objects, then a pending load.
        /// </summary>
        public static void Frame()
        {
            now += Step;
            frame++;
            Triggers();
            List<MonoBehaviour> live = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.isActiveAndEnabled).ToList();
            foreach (MonoBehaviour b in live)
            {
                if (b.started || !b.isActiveAndEnabled) continue;
                b.started = true;
                Send(b, "Start");
            }
            foreach (MonoBehaviour b in live) if (b.isActiveAndEnabled) Send(b, "Update");
            foreach (Coroutine c in routines.ToList())
            {
                if (c.done || c.startFrame == frame) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) c.done = true;
                else if (now >= c.resumeAt - 1e-6) c.Advance();
            }
            routines.RemoveAll(c => c.done);
            foreach (Object o in doomed) Remove(o);
            doomed.Clear();
            Input.keyDown = KeyCode.None;
            if (pendingScene >= 0) Load(pendingScene);
        }

        static void Remove(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)o;
            objects.Remove(go);
            go.transform.parent = null;
            foreach (Component part in go.components) part.destroyed = true;
            foreach (Transform child in go.transform.children.ToList()) Remove(child.gameObject);
        }

        static void Triggers()
        {
            List<Collider> colliders = Physics.Colliders().ToList();
            HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                foreach (Collider other in colliders)
                {
                    GameObject go = other.gameObject;
                    bool moves = go.GetComponent<Rigidbody>() != null || go.GetComponent<CharacterController>() != null;
                    if (go != trigger.gameObject && moves && trigger.bounds.Intersects(other.bounds)) overlaps.Add((trigger, other));
                }
            }
            foreach ((Collider trigger, Collider other) in overlaps)
            {
                if (touching.Contains((trigger, other))) continue;
                SendAll(trigger.gameObject, "OnTriggerEnter", other);
                SendAll(other.gameObject, "OnTriggerEnter", trigger);
            }
            foreach ((Collider trigger, Collider other) in touching)
            {
                // A pair that ends because one side is gone or hidden ends without a message.
                if (overlaps.Contains((trigger, other)) || !colliders.Contains(trigger) || !colliders.Contains(other)) continue;
                SendAll(trigger.gameObject, "OnTriggerExit", other);
                SendAll(other.gameObject, "OnTriggerExit", trigger);
            }
            touching = overlaps;
        }

        static void SendAll(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, argument);
        }

        /// <summary>
        /// Calls a behaviour's message method by name, private or public, as the engine does.
        /// </summary>
        static void Send(MonoBehaviour b, string message, object argument = null)
        {
            (Type, string) key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out MethodInfo method))
            {
                method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception e) => Print($"[error] {e.GetType().Name}: {e.Message}");
    }

    public static class Time
    {
        /// <summary>
        /// Always Step, 0.02 seconds, unlike Unity, where deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => Engine.Step;
        public static float time => (float)Engine.now;
    }

    /// <summary>
    /// Only four keys exist here, unlike Unity's KeyCode, which has a member for every key and
    /// button. Shell's press command can parse only these four.
    /// </summary>
    public enum KeyCode { None, E, Space, Escape }

    public static class Input
    {
        internal static KeyCode keyDown;
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => key != KeyCode.None && key == keyDown;
        public static float GetAxis(string axis) => axes.TryGetValue(axis, out float value) ? value : 0f;

        // The host's side: a key pressed for the next frame, and an axis held.
        public static void Press(KeyCode key) => keyDown = key;
        public static void SetAxis(string axis, float value) => axes[axis] = value;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
        public static bool fullScreen;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        public static bool quitRequested;

        public static void Quit()
        {
            // Sets a flag and prints instead of closing the player as Unity does. Shell stops
            // running frames when it sees the flag.
            quitRequested = true;
            Engine.Print("[quit]");
        }
    }

    public static class Debug
    {
        /// <summary>
        /// A null message throws NullReferenceException here, unlike Unity, which logs "Null".
        /// </summary>
        public static void Log(object message) => Engine.Print(message.ToString());
        public static void LogError(object message) => Engine.Print("[error] " + message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadAtEndOfFrame(sceneBuildIndex);

        public static void LoadScene(string sceneName)
        {
            int index = Engine.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) Debug.LogError($"Scene '{sceneName}' is not in the build list");
            else Engine.LoadAtEndOfFrame(index);
        }
    }
}
