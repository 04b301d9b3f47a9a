// Stand-in for the Unity engine's player loop: frames, time, scenes, resources, script messages,
// coroutines, destruction and logging. Engine is the stand-in-only hook the host and tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    /// <summary>Stand-in-only hooks doing the engine's part: scenes, frames, input and what tests read.</summary>
    public static class Engine
    {
        /// <summary>
        /// Every frame advances real time by exactly this step and sends FixedUpdate at most once,
        /// only when timeScale is above zero, unlike Unity, where frame length is measured and
        /// FixedUpdate can run zero or several times in one frame.
        /// </summary>
        private const double Step = 0.02;
        private const int Seed = 12345;
        private const double Epsilon = 1e-6;
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly List<GameObject> m_objects = new List<GameObject>();
        private static readonly Dictionary<string, Action> m_scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<string, Object> m_resources = new Dictionary<string, Object>();
        private static readonly List<Routine> m_routines = new List<Routine>();
        private static readonly List<(Object obj, double at)> m_destroys = new List<(Object, double)>();
        private static readonly Dictionary<(Type, string), MethodInfo[]> m_methods = new Dictionary<(Type, string), MethodInfo[]>();
        private static string m_pendingScene;
        private static bool m_building;
        private static bool m_live;

        internal static int m_frame;
        internal static double m_time, m_realTime, m_delta;
        internal static float m_timeScale = 1f;
        internal static readonly HashSet<KeyCode> m_keys = new HashSet<KeyCode>();
        internal static Touch[] m_touches = new Touch[0];
        internal static System.Random m_random = new System.Random(Seed);

        /// <summary>Name of the last loaded scene.</summary>
        public static string CurrentScene { get; private set; }

        /// <summary>Every logged line, as also written to standard output.</summary>
        public static List<string> Logs { get; } = new List<string>();

        /// <summary>Each call made on an Android object, as "Method arg1 arg2".</summary>
        public static List<string> AndroidCalls { get; } = new List<string>();

        /// <summary>Registers the code that builds a scene; Awake/OnEnable run after it returns.</summary>
        public static void RegisterScene(string name, Action build) => m_scenes[name] = build;

        /// <summary>Makes Resources.Load(path) return the asset.</summary>
        public static void RegisterResource(string path, Object asset) => m_resources[path] = asset;

        /// <summary>Takes a game object (and its children) out of the scene: no messages, kept on loads.</summary>
        public static void MakePrefab(GameObject go) => go.m_prefab = true;

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            if (!m_live)
            {
                m_live = true;
                WakeScene();
            }
            m_frame++;
            m_delta = Step * m_timeScale;
            m_time += m_delta;
            m_realTime += Step;
            RunStarts();
            if (m_timeScale > 0f)
            {
                Broadcast("FixedUpdate");
                Physics.Step();
            }
            // Only FixedUpdate and Update are broadcast here; LateUpdate is never sent, unlike
            // Unity, which calls it on live scripts after Update each frame.
            Broadcast("Update");
            RunCoroutines();
            DOTween.Step(m_delta);
            Animator.StepAll();
            RunDestroys();
            LoadPendingScene();
        }

        /// <summary>Runs frames until that much real time has passed.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Ceiling(seconds / Step - 1e-4); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>Destroys every object and clears all state, for a fresh start.</summary>
        public static void Reset()
        {
            m_objects.Where(g => g.transform.m_parent is null).ToList().ForEach(DestroyNow);
            m_objects.Clear();
            m_scenes.Clear();
            m_resources.Clear();
            m_routines.Clear();
            m_destroys.Clear();
            DOTween.Clear();
            Physics.Clear();
            Logs.Clear();
            AndroidCalls.Clear();
            m_keys.Clear();
            m_touches = new Touch[0];
            m_pendingScene = CurrentScene = null;
            m_building = m_live = false;
            m_frame = 0;
            m_time = m_realTime = m_delta = 0;
            m_timeScale = 1f;
            m_random = new System.Random(Seed);
        }

        /// <summary>A scene object of that name, the first active one, else the first inactive one.</summary>
        public static GameObject FindByName(string name)
        {
            List<GameObject> named = SceneObjects().Where(g => g.name == name && !g.m_marked).ToList();
            return named.FirstOrDefault(g => g.ActiveInHierarchy) ?? named.FirstOrDefault();
        }

        /// <summary>Every scene object, roots and children, in hierarchy order.</summary>
        public static IEnumerable<GameObject> SceneObjects() => Roots().SelectMany(Tree).ToList();

        /// <summary>Holds or releases a key.</summary>
        public static void SetKey(KeyCode key, bool held) => _ = held ? m_keys.Add(key) : m_keys.Remove(key);

        /// <summary>Sets the touches Input reports until changed.</summary>
        public static void SetTouches(params Touch[] touches) => m_touches = (Touch[])(touches ?? new Touch[0]).Clone();

        internal static bool Deferred => m_building || !m_live;

        internal static void Register(GameObject go) => m_objects.Add(go);

        internal static Object Resource(string path) => m_resources.TryGetValue(path, out Object asset) ? asset : null;

        internal static List<T> AllComponents<T>() => m_objects.SelectMany(g => g.m_components.OfType<T>()).ToList();

        internal static void Write(string line)
        {
            Console.WriteLine(line);
            Logs.Add(line);
        }

        private static List<GameObject> Roots() =>
            m_objects.Where(g => g.transform.m_parent is null && !g.m_prefab && !g.m_destroyed).ToList();

        private static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.m_children.SelectMany(child => Tree(child.gameObject)));

        private static List<MonoBehaviour> Behaviours() => SceneObjects().SelectMany(g => g.m_components.OfType<MonoBehaviour>()).ToList();

        private static bool IsMarked(Component c) => c.m_marked || c.gameObject.m_marked;

        // ---- activation ----

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            if (go.ActiveInHierarchy == wasActive || go.Root.m_prefab)
            {
                return;
            }
            if (wasActive)
            {
                Deactivate(go);
            }
            else if (!Deferred)
            {
                Activate(go);
            }
        }

        /// <summary>Awake (first time) and OnEnable for the scripts of an object that became active, children included.</summary>
        internal static void Activate(GameObject go)
        {
            if (!go.m_marked && go.ActiveInHierarchy && !go.Root.m_prefab)
            {
                go.m_components.OfType<MonoBehaviour>().ToList().ForEach(Wake);
                go.transform.m_children.ToList().ForEach(child => Activate(child.gameObject));
            }
        }

        /// <summary>OnDisable for the live scripts of an object that became inactive, children included; coroutines stop.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToList())
            {
                StopCoroutines(mb);
                Sleep(mb);
            }
            go.transform.m_children.Where(c => c.gameObject.m_activeSelf).ToList().ForEach(child => Deactivate(child.gameObject));
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !Deferred && !c.gameObject.Root.m_prefab)
            {
                Wake(mb);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.m_enabled && mb.m_awoken && !Deferred)
            {
                Wake(mb);
            }
            else if (b is MonoBehaviour off && !off.m_enabled)
            {
                Sleep(off);
            }
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_awoken && !IsMarked(mb) && mb.gameObject.ActiveInHierarchy)
            {
                mb.m_awoken = true;
                Send(mb, "Awake");
            }
            if (mb.m_awoken && mb.m_enabled && !mb.m_live && !IsMarked(mb) && mb.gameObject.ActiveInHierarchy)
            {
                mb.m_live = true;
                Send(mb, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour mb)
        {
            if (mb.m_live)
            {
                mb.m_live = false;
                Send(mb, "OnDisable");
            }
        }

        // ---- messages ----

        private static void RunStarts()
        {
            List<MonoBehaviour> pending;
            while ((pending = Behaviours().Where(mb => !mb.m_started && mb.m_live && !IsMarked(mb)).ToList()).Count > 0)
            {
                foreach (MonoBehaviour mb in pending.Where(mb => !mb.m_started && mb.m_live && !IsMarked(mb)))
                {
                    mb.m_started = true;
                    Send(mb, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().Where(mb => mb.m_started))
            {
                if (mb.m_live && !IsMarked(mb))
                {
                    Send(mb, message);
                }
            }
        }

        /// <summary>Sends a message with an argument to every script of the object not marked for destruction.</summary>
        internal static void SendToAll(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToList())
            {
                if (!IsMarked(mb))
                {
                    Send(mb, message, arg);
                }
            }
        }

        /// <summary>Methods of that name, private and base-class ones included, public ones first.</summary>
        private static MethodInfo[] Methods(Type type, string name)
        {
            if (!m_methods.TryGetValue((type, name), out MethodInfo[] found))
            {
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    list.AddRange(t.GetMethods(Declared).Where(m => m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters));
                }
                m_methods[(type, name)] = found = list.OrderBy(m => m.IsPublic ? 0 : 1).ToArray();
            }
            return found;
        }

        /// <summary>Calls the message, with the argument when the method takes one.</summary>
        internal static void Send(MonoBehaviour target, string name, object arg = null)
        {
            MethodInfo[] methods = Methods(target.GetType(), name);
            MethodInfo method = methods.FirstOrDefault(m => arg != null && m.GetParameters().Length == 1
                && m.GetParameters()[0].ParameterType.IsInstanceOfType(arg)) ?? methods.FirstOrDefault(m => m.GetParameters().Length == 0);
            if (method != null)
            {
                Invoke(target, method, method.GetParameters().Length == 0 ? new object[0] : new[] { arg });
            }
        }

        internal static void SendMessage(GameObject go, string name, object value)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.m_components.OfType<MonoBehaviour>().ToList())
            {
                int wanted = value == null ? 0 : 1;
                foreach (MethodInfo m in Methods(mb.GetType(), name).OrderBy(m => m.GetParameters().Length == wanted ? 0 : 1))
                {
                    object[] args = Arguments(m, value);
                    if (args != null)
                    {
                        Invoke(mb, m, args);
                        received = true;
                        break;
                    }
                }
            }
            if (!received)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        /// <summary>The call's arguments: none, the value, a string value converted, or null when it does not fit.</summary>
        private static object[] Arguments(MethodInfo method, object value)
        {
            ParameterInfo[] parameters = method.GetParameters();
            if (parameters.Length != 1)
            {
                return parameters.Length == 0 ? new object[0] : null;
            }
            Type type = parameters[0].ParameterType;
            string text = value as string;
            object arg = value == null ? (type.IsValueType ? Activator.CreateInstance(type) : null)
                : type.IsInstanceOfType(value) ? value
                : type == typeof(int) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i
                : type == typeof(float) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f
                : type == typeof(bool) && bool.TryParse(text, out bool b) ? b
                : (object)null;
            return value == null || arg != null ? new[] { arg } : null;
        }

        private static void Invoke(MonoBehaviour target, MethodInfo method, object[] args)
        {
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException ?? e, target.GetType().Name + "." + method.Name);
            }
        }

        /// <summary>Logs a script's exception as one error line; the frame goes on, as in the engine.</summary>
        internal static void Report(Exception e, string where)
        {
            MethodBase site = e.TargetSite;
            string thrown = site == null ? "" : " in " + site.DeclaringType?.Name + "." + site.Name;
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + where + thrown + ")");
        }

        // ---- coroutines ----

        private sealed class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public double Wake;
            public bool Realtime;
            public int Frame;
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            if (!owner.gameObject.ActiveInHierarchy || IsMarked(owner))
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return;
            }
            var routine = new Routine { Owner = owner, Body = body };
            m_routines.Add(routine);
            Advance(routine);
        }

        /// <summary>Runs the routine to its next yield and notes when it may go on.</summary>
        private static void Advance(Routine routine)
        {
            bool more = false;
            try
            {
                more = routine.Body.MoveNext();
            }
            catch (Exception e)
            {
                Report(e, routine.Owner.GetType().Name + " coroutine");
            }
            if (!more)
            {
                m_routines.Remove(routine);
                return;
            }
            routine.Frame = m_frame;
            routine.Realtime = routine.Body.Current is WaitForSecondsRealtime;
            routine.Wake = routine.Body.Current switch
            {
                WaitForSeconds wait => m_time + wait.m_seconds,
                WaitForSecondsRealtime wait => m_realTime + wait.m_seconds,
                _ => 0,
            };
        }

        private static void RunCoroutines()
        {
            foreach (Routine routine in m_routines.ToList())
            {
                double now = routine.Realtime ? m_realTime : m_time;
                if (m_routines.Contains(routine) && !IsMarked(routine.Owner) && routine.Frame < m_frame && now + Epsilon >= routine.Wake)
                {
                    Advance(routine);
                }
            }
        }

        private static void StopCoroutines(MonoBehaviour owner) => m_routines.RemoveAll(r => ReferenceEquals(r.Owner, owner));

        // ---- destruction ----

        internal static void Destroy(Object obj, float delay)
        {
            // Destroying a Transform is ignored without any log line here, unlike Unity, which
            // logs an error for it.
            if (!(obj is null) && !obj.m_destroyed && !(obj is Transform))
            {
                if (delay <= 0f)
                {
                    Mark(obj);
                }
                m_destroys.Add((obj, m_time + Math.Max(0f, delay)));
            }
        }

        /// <summary>Marks an object (with its components and children): it gets no further messages.</summary>
        private static void Mark(Object obj)
        {
            obj.m_marked = true;
            if (obj is GameObject go)
            {
                go.m_components.ForEach(c => c.m_marked = true);
                go.transform.m_children.ForEach(child => Mark(child.gameObject));
            }
        }

        private static void RunDestroys()
        {
            while (m_destroys.Any(d => d.at <= m_time + Epsilon))
            {
                var due = m_destroys.Where(d => d.at <= m_time + Epsilon).ToList();
                m_destroys.RemoveAll(d => d.at <= m_time + Epsilon);
                due.ForEach(d => DestroyNow(d.obj));
            }
        }

        /// <summary>
        /// No OnDestroy message is sent to the scripts of a destroyed object or component here,
        /// unlike Unity, which calls OnDestroy on scripts that had been awoken.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            Mark(obj);
            if (obj is GameObject go)
            {
                if (go.ActiveInHierarchy && !go.Root.m_prefab)
                {
                    Deactivate(go);
                }
                go.transform.m_parent?.m_children.Remove(go.transform);
                Gone(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                    Sleep(mb);
                }
                c.gameObject.m_components.Remove(c);
            }
            obj.m_destroyed = true;
        }

        private static void Gone(GameObject go)
        {
            go.m_destroyed = true;
            m_objects.Remove(go);
            go.m_components.ForEach(c => c.m_destroyed = true);
            go.m_components.OfType<MonoBehaviour>().ToList().ForEach(StopCoroutines);
            go.transform.m_children.ForEach(child => Gone(child.gameObject));
        }

        // ---- scenes ----

        internal static void RequestScene(string name)
        {
            if (m_scenes.ContainsKey(name))
            {
                m_pendingScene = name;
            }
            else
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered");
            }
        }

        /// <summary>Destroys the scene's objects (not kept ones, not prefabs), builds the new scene, then wakes it.</summary>
        private static void LoadPendingScene()
        {
            if (m_pendingScene == null)
            {
                return;
            }
            CurrentScene = m_pendingScene;
            m_pendingScene = null;
            Roots().Where(r => !r.m_keep).ToList().ForEach(DestroyNow);
            m_building = true;
            try
            {
                m_scenes[CurrentScene]();
            }
            finally
            {
                m_building = false;
            }
            WakeScene();
        }

        private static void WakeScene() => Roots().ForEach(Activate);
    }

    /// <summary>Frame time, scaled and fixed.</summary>
    public static class Time
    {
        /// <summary>Scaled seconds since the start.</summary>
        public static float time => (float)Engine.m_time;

        /// <summary>Scaled seconds of this frame.</summary>
        public static float deltaTime => (float)Engine.m_delta;

        /// <summary>The fixed step, 0.02 s.</summary>
        public static float fixedDeltaTime => 0.02f;

        /// <summary>How fast time runs; 0 pauses.</summary>
        public static float timeScale
        {
            get => Engine.m_timeScale;
            set => Engine.m_timeScale = Math.Max(0f, value);
        }
    }

    /// <summary>Log lines, printed and kept in Engine.Logs.</summary>
    public static class Debug
    {
        /// <summary>Logs a message.</summary>
        public static void Log(object message) => Engine.Write(message?.ToString() ?? "Null");

        /// <summary>Logs a warning.</summary>
        public static void LogWarning(object message) => Engine.Write("Warning: " + (message?.ToString() ?? "Null"));

        /// <summary>Logs an error.</summary>
        public static void LogError(object message) => Engine.Write("Error: " + (message?.ToString() ?? "Null"));
    }

    /// <summary>Assets registered by the host under a path.</summary>
    public static class Resources
    {
        /// <summary>The asset registered under the path, or null.</summary>
        public static Object Load(string path) => Engine.Resource(path);
    }

    /// <summary>Coroutine wait in scaled seconds, counted from each yield.</summary>
    public sealed class WaitForSeconds
    {
        internal readonly float m_seconds;

        /// <summary>Waits that many scaled seconds.</summary>
        public WaitForSeconds(float seconds) => m_seconds = seconds;
    }

    /// <summary>Coroutine wait in real seconds, counted from each yield.</summary>
    public sealed class WaitForSecondsRealtime
    {
        internal readonly float m_seconds;

        /// <summary>Waits that many real seconds.</summary>
        public WaitForSecondsRealtime(float seconds) => m_seconds = seconds;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Scene loading.</summary>
    public static class SceneManager
    {
        /// <summary>Loads the registered scene at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
