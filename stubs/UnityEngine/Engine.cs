// Stand-in for the Unity player's frame loop, scene loading, time, input, PlayerPrefs and the
// small static services that the scripts call. Engine is the host's handle on it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // The host registers a builder for each build index.
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static List<GameObject> Objects = new List<GameObject>();
        internal static int ActiveScene = -1, PendingScene = -1;
        static List<(float due, int frame, Action run)> waiting = new List<(float, int, Action)>();
        static int frame;
        const float FrameTime = 1f / 60;

        // One frame of 1/60 s: a pending load, Awake, physics, Start, Update, due Invokes and
        // coroutines, OnAnimatorIK, LateUpdate.
        public static void Frame()
        {
            if (PendingScene >= 0)
            {
                Objects = new List<GameObject>();
                waiting.Clear();
                ActiveScene = PendingScene;
                PendingScene = -1;
                Scenes[ActiveScene]();
            }
            frame++;
            Time.deltaTime = FrameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            List<GameObject> live = Objects.Where(o => o.activeInHierarchy).ToList();
            List<MonoBehaviour> scripts = live.SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in scripts.Where(b => !b.awoken))
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            foreach (Rigidbody body in live.SelectMany(o => o.GetComponents<Rigidbody>()))
            {
                body.Step(Time.deltaTime);
            }
            foreach (MonoBehaviour b in scripts.Where(b => b.enabled && !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Send(b, "Start");
            }
            Each(scripts, "Update");
            var due = waiting.Where(w => w.frame < frame && w.due <= Time.time).ToList();
            waiting.RemoveAll(due.Contains);
            due.ForEach(w => w.run());
            Each(scripts.Where(b => b.GetComponent<Animator>() != null), "OnAnimatorIK");
            Each(scripts, "LateUpdate");
        }

        static void Each(IEnumerable<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour b in scripts.Where(b => b.enabled && b.gameObject.activeInHierarchy).ToList())
            {
                Send(b, message);
            }
        }

        internal static void Wait(float due, Action run)
        {
            waiting.Add((due, frame, run));
        }

        // Calls a message by name, public or not; an exception is logged and the frame goes on.
        public static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum TouchPhase
    {
        Began,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public TouchPhase phase;
    }

    public static class Input
    {
        static Touch touch;
        static bool mouseDown;

        public static int touchCount { get; private set; }

        /// <summary>
        /// The index is ignored in this stub, so any index gives the one touch; Unity throws for an
        /// index at or past touchCount.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            return touch;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseDown && button == 0;
        }

        // The host's part: the touch for the next frame, null for none.
        public static void SetTouch(TouchPhase? phase)
        {
            touchCount = phase.HasValue ? 1 : 0;
            touch.phase = phase.GetValueOrDefault();
        }

        public static void SetMouseDown(bool down)
        {
            mouseDown = down;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // max is exclusive.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Application
    {
        public static void LoadLevelAsync(int index)
        {
            Engine.PendingScene = index;
        }
    }

    // Kept in a plain text file, a key, a tab and a typed value a line, so a run starts where the
    // last one ended.
    public static class PlayerPrefs
    {
        public static string File = "PlayerPrefs.txt";
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                if (loadedFrom != File)
                {
                    loadedFrom = File;
                    values = System.IO.File.Exists(File)
                        ? System.IO.File.ReadAllLines(File).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out string v) && v[0] == 'i' ? int.Parse(v.Substring(1)) : 0;
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out string v) && v[0] == 's' ? v.Substring(1) : "";
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i" + value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s" + value);
        }

        /// <summary>
        /// The whole file is rewritten on every set, whereas Unity keeps changes in memory until
        /// PlayerPrefs.Save or quit.
        /// </summary>
        static void Set(string key, string value)
        {
            Values[key] = value;
            System.IO.File.WriteAllLines(File, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }
}
