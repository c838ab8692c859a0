// Stand-in for the Unity engine's player loop, with Time, Application, Input, Screen, Debug and
// SceneManager: only the members that the game's scripts, its scenes and the console host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The open scene, its coroutines and the frame loop: a fixed step of 1/60 s; pending Starts,
    /// Update, coroutines whose wait is over, LateUpdate, the frame's Destroys, then a quit or a
    /// scene load asked for in the frame.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal double resumeAt;
            internal bool done;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroys = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        internal static string pendingScene;
        internal static bool quitting;

        public static string scene { get; private set; }
        public static bool ended { get; private set; }
        internal static double now { get { return frame / 60.0; } }

        public static void Frame()
        {
            for (int i = 0; i < objects.Count; i++)
            {
                foreach (MonoBehaviour behaviour in objects[i].components.OfType<MonoBehaviour>().ToList())
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                    }
                }
            }
            Broadcast("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!routine.done && !routine.owner.gameObject.destroyed && now >= routine.resumeAt - 1e-6)
                {
                    Resume(routine);
                }
            }
            Broadcast("LateUpdate");
            foreach (GameObject gameObject in destroys.ToList())
            {
                gameObject.transform.SetParent(null, false);
                Leave(gameObject, true);
            }
            destroys.Clear();
            routines.RemoveAll(r => r.done || r.owner.gameObject.destroyed);
            if (quitting)
            {
                quitting = false;
                Broadcast("OnApplicationQuit");
                ended = true;
            }
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
            frame++;
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds * 60); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>
        /// Replaces the open scene with a new one from its builder, then runs Awake on each of its
        /// behaviours in creation order.
        /// </summary>
        internal static void Load(string name)
        {
            pendingScene = null;
            objects.ForEach(o => o.destroyed = true);
            objects.Clear();
            destroys.Clear();
            routines.Clear();
            scene = name;
            SceneManager.builds[name]();
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                Send(behaviour, "Awake");
            }
        }

        /// <summary>
        /// Takes an object out of the scene as an asset (a prefab): no messages, not found by tag.
        /// </summary>
        internal static void Asset(GameObject gameObject)
        {
            Leave(gameObject, false);
        }

        static void Leave(GameObject gameObject, bool destroyed)
        {
            gameObject.destroyed |= destroyed;
            objects.Remove(gameObject);
            foreach (Transform child in gameObject.transform.children)
            {
                Leave(child.gameObject, destroyed);
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled || message == "OnApplicationQuit")
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>
        /// Calls the message by name whatever its access; an exception is reported and the game
        /// goes on, as in the engine.
        /// </summary>
        internal static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                messages[(type, message)] = method;
            }
            try
            {
                method?.Invoke(behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Report(behaviour, e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            try
            {
                routine.done = !routine.body.MoveNext();
            }
            catch (Exception e)
            {
                routine.done = true;
                Report(routine.owner, e);
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = now + (wait == null ? 1e-3 : wait.seconds);
        }

        static void Report(MonoBehaviour behaviour, Exception e)
        {
            Console.Error.WriteLine(behaviour.GetType().Name + " on " + behaviour.gameObject.name + ": " + e);
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.now; } }
        public static float timeScale { get; } = 1;
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>
        /// A folder under the user's local application data, made if missing; tests set it to a
        /// temporary folder.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                dataPath = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "BlockGame");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            set { dataPath = value; }
        }

        /// <summary>
        /// The run ends after this frame, once every behaviour has had OnApplicationQuit.
        /// </summary>
        public static void Quit()
        {
            Engine.quitting = true;
        }

        public static void LoadLevel(string name)
        {
            SceneManager.LoadScene(name);
        }
    }

    /// <summary>
    /// The console host sets the pointer, the left button and the held keys.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<string> keys = new HashSet<string>();
        internal static bool pressed;
        internal static bool released;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && released; }
        public static bool GetKey(string name) { return keys.Contains(name); }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine("Debug.Log: " + message);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// The scenes in the build, by name, each with the code that builds it.
        /// </summary>
        internal static readonly Dictionary<string, Action> builds = new Dictionary<string, Action>();

        /// <summary>
        /// The scene is loaded at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.pendingScene = sceneName;
        }
    }
}
