// A stand-in for Unity's engine: the frame loop and the messages it sends. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: runs the frames that Unity's player loop would run.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Every Step advances time by exactly 0.02 s and calls FixedUpdate once. In Unity the
        /// frame time varies, and FixedUpdate runs zero or more times per frame.
        /// </summary>
        public const float frameTime = 0.02f;

        internal static List<Component> components = new List<Component>();
        internal static List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static int frameCount;
        internal static double time;
        internal static double levelLoadTime;
        internal static string sceneToLoad;

        static List<(Component owner, double due, Action action)> scheduled = new List<(Component, double, Action)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Runs one frame in the order of Unity's player loop.
        /// </summary>
        public static void Step()
        {
            frameCount++;
            time += frameTime;
            foreach (Component component in Live().Where(c => !c.awakened))
            {
                // Only active components, and for a Behaviour only enabled ones, are woken here.
                // Unity calls Awake on a disabled script too when its GameObject is active, and
                // holds back only OnEnable.
                if (Active(component))
                {
                    Wake(component);
                }
            }
            SendAll("Start", c => !c.started, c => c.started = true);
            SendAll("FixedUpdate");
            Physics2D.Step();
            Input.MousePress();
            SendAll("Update");
            foreach (var item in scheduled.Where(s => s.due <= time + 1e-6).OrderBy(s => s.due).ToList())
            {
                scheduled.Remove(item);
                if (item.owner)
                {
                    item.action();
                }
            }
            SendAll("LateUpdate");
            foreach (var item in destroys.Where(d => d.due <= time + 1e-6).ToList())
            {
                destroys.Remove(item);
                DestroyNow(item.obj);
            }
            if (sceneToLoad != null)
            {
                SceneManagement.SceneManager.Build();
            }
            components.RemoveAll(c => c.destroyed);
        }

        /// <summary>
        /// Runs frames until that much game time has passed.
        /// </summary>
        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / frameTime); i++)
            {
                Step();
            }
        }

        /// <summary>
        /// Destroys every object and asset, kept ones too, drops what is pending and restarts time.
        /// </summary>
        public static void Clear()
        {
            foreach (Component component in Live())
            {
                DestroyNow(component.gameObject);
            }
            Resources.Clear();
            components.Clear();
            scheduled.Clear();
            destroys.Clear();
            sceneToLoad = null;
            time = levelLoadTime = frameCount = 0;
            Input.Clear();
            Random.state = new System.Random(0);
        }

        internal static IEnumerable<Component> Live()
        {
            return components.ToList().Where(c => c);
        }

        internal static bool Active(Component component)
        {
            return component && component.gameObject.activeInHierarchy && (!(component is Behaviour b) || b.enabled);
        }

        internal static void Wake(Component component)
        {
            component.awakened = true;
            Send(component, "Awake");
            Send(component, "OnEnable");
        }

        static void SendAll(string message, Func<Component, bool> which = null, Action<Component> before = null)
        {
            foreach (Component component in Live().Where(c => c.awakened && (which?.Invoke(c) ?? c.started)))
            {
                if (Active(component))
                {
                    before?.Invoke(component);
                    Send(component, message);
                }
            }
        }

        internal static void Schedule(Component owner, double delay, Action action)
        {
            scheduled.Add((owner, time + delay, action));
        }

        internal static void Unschedule(Component owner)
        {
            scheduled.RemoveAll(s => ReferenceEquals(s.owner, owner));
        }

        /// <summary>
        /// Calls the method of that name, of any visibility, most derived first, with the arguments
        /// it takes.
        /// </summary>
        internal static void Send(Component component, string message, params object[] args)
        {
            if (!(component is MonoBehaviour) || !component)
            {
                return;
            }
            Type type = component.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == message);
                }
                methods[(type, message)] = method;
            }
            method?.Invoke(component, method.GetParameters().Length == 0 ? null : args);
        }

        internal static void SendToObject(GameObject target, string message, params object[] args)
        {
            foreach (Component component in target.components.ToList())
            {
                if (Active(component))
                {
                    Send(component, message, args);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (GameObject part in go.Tree().ToList())
                {
                    part.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                }
                go.transform.SetParent(null, false);
            }
            else if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
        }
    }
}
