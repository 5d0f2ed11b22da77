// Stand-in for the Unity engine's player loop: the host program boots it with the game's assembly
// and its scene map, then runs frames. Scripts get Awake, Start, Update and FixedUpdate, Invoke
// timers and coroutines as Unity gives them; an exception in a script is logged and the loop goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FixedStep = 0.02f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static bool building;
        internal static Assembly game;

        private static Func<string, string[]> scenes;
        private static string pendingScene;
        private static float fixedTime;
        private static int frame;
        private static readonly List<Timer> timers = new List<Timer>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Errors that scripts threw while the engine called them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static bool QuitRequested { get; internal set; }

        /// <summary>The scene's root objects.</summary>
        public static IEnumerable<GameObject> Roots { get { return roots.ToArray(); } }

        /// <summary>Clears the scene and loads the first one; scenes maps a scene name to its root layouts.</summary>
        public static void Boot(Assembly gameAssembly, Func<string, string[]> sceneLayouts, string firstScene)
        {
            foreach (GameObject go in roots.ToArray())
            {
                Object.Destroy(go);
            }
            timers.Clear();
            routines.Clear();
            Errors.Clear();
            QuitRequested = false;
            pendingScene = null;
            Input.acceleration = Vector3.zero;
            game = gameAssembly;
            scenes = sceneLayouts;
            LoadScene(firstScene);
        }

        internal static void LoadLater(string scene)
        {
            pendingScene = scene;
        }

        private static void LoadScene(string scene)
        {
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.persistent)
                {
                    Object.Destroy(go);
                }
            }
            Application.loadedLevelName = scene;
            foreach (string layout in scenes(scene))
            {
                Object.Instantiate(Resources.Load(layout));
            }
        }

        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        /// <summary>Runs one frame of dt seconds of game time.</summary>
        public static void Frame(float dt = FixedStep)
        {
            frame++;
            Time.time += dt;
            Time.deltaTime = dt;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            // Unity limits this catch-up by Time.maximumDeltaTime, but no cap applies here, so a
            // frame with dt of 1 runs 50 FixedUpdate rounds. Time.time also holds the frame's end
            // through all of them, where Unity gives fixedTime there.
            for (fixedTime += dt; fixedTime >= FixedStep - 0.0001f; fixedTime -= FixedStep)
            {
                Time.deltaTime = FixedStep;
                foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
                {
                    Send(b, "FixedUpdate");
                }
            }
            Time.deltaTime = dt;
            foreach (MonoBehaviour b in Behaviours().Where(b => b.started))
            {
                Send(b, "Update");
            }
            foreach (Timer t in timers.Where(t => t.due <= Time.time + 0.0001f).ToArray())
            {
                timers.Remove(t);
                if ((object)t.owner == null || t.owner)
                {
                    Guard(t.action);
                }
            }
            // Only routines whose owner is destroyed are dropped, so a coroutine on a deactivated
            // object keeps running here, while Unity stops it.
            routines.RemoveAll(r => !r.owner);
            foreach (Routine r in routines.ToArray())
            {
                if (r.ready())
                {
                    Step(r);
                }
            }
            Input.pressed.Clear();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                LoadScene(scene);
            }
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds && !QuitRequested; t += FixedStep)
            {
                Frame();
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> all = roots.ToArray().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>()).ToList();
            return all.Where(b => b && b.enabled && b.gameObject.activeInHierarchy);
        }

        internal static void Wake(GameObject go)
        {
            foreach (Component c in go.GetComponentsInChildren<Component>())
            {
                Awake(c);
            }
        }

        internal static void Awake(Component c)
        {
            if (!c.awoken && c is MonoBehaviour)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
        }

        /// <summary>Calls a script's method without parameters by name, as Unity sends its messages and Invoke.</summary>
        internal static void Send(Component target, string method)
        {
            if (!target)
            {
                return;
            }
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = target.GetType(); m == null && t != null; t = t.BaseType)
                {
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = m;
            }
            if (m != null)
            {
                Guard(() => m.Invoke(target, null));
            }
        }

        /// <summary>Calls into the scripts as the engine does: an exception is logged and kept.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Errors.Add(inner);
                Debug.Log("Exception: " + inner);
            }
        }

        internal static void After(float delay, Component owner, Action action)
        {
            timers.Add(new Timer { due = Time.time + delay, owner = owner, action = action });
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator routine)
        {
            Routine r = new Routine { owner = owner, body = routine };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            bool more = false;
            Guard(() => more = r.body.MoveNext());
            if (!more)
            {
                routines.Remove(r);
                return;
            }
            object wait = r.body.Current;
            int started = frame;
            if (wait is WaitForSeconds seconds)
            {
                float due = Time.time + seconds.seconds;
                r.ready = () => Time.time >= due - 0.0001f;
            }
            else if (wait is WWW www)
            {
                r.ready = () => www.isDone && frame > started;
            }
            else
            {
                r.ready = () => frame > started;
            }
        }

        class Timer
        {
            public float due;
            public Component owner;
            public Action action;
        }

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public Func<bool> ready;
        }
    }
}
