// Stand-in for the Unity player loop: Host is the host-side frame driver (the one part only the host
// calls), Engine runs the component lifecycle, coroutines, invokes and scene loads; Time and
// Application follow the driven frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        static readonly object s_Lock = new object();
        static List<Action> s_Posted = new List<Action>();
        internal static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();

        public static string ResourcesRoot = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string DataPath;

        public static bool QuitRequested { get; internal set; }
        static bool s_QuitSent;

        public static void Post(Action action)
        {
            lock (s_Lock) s_Posted.Add(action);
        }

        public static void RegisterScene(string name, Action builder)
        {
            s_Scenes[name] = builder;
        }

        public static GameObject CreateSceneObject(string name, params Type[] components)
        {
            GameObject go;
            Engine.s_Building++;
            try
            {
                go = new GameObject(name);
                foreach (Type t in components) go.AddComponent(t);
                Wiring.Wire(go, false);
            }
            finally { Engine.s_Building--; }
            Engine.Activate(go);
            return go;
        }

        /// <summary>
        /// One player frame per call, with the delta the host passes instead of a measured one;
        /// actions posted since the last step run first, on the calling thread, each guarded so one
        /// failure does not stop the rest.
        /// </summary>
        public static void Step(float deltaSeconds)
        {
            Time.Advance(deltaSeconds);
            List<Action> posted;
            lock (s_Lock) { posted = s_Posted; s_Posted = new List<Action>(); }
            foreach (Action a in posted) Engine.Guard(a);
            Engine.Frame();
        }

        /// <summary>
        /// The player's process ends (Application.Quit, or the host's run is over): every active
        /// script gets OnApplicationQuit, once.
        /// </summary>
        public static void Quit()
        {
            QuitRequested = true;
            if (s_QuitSent) return;
            s_QuitSent = true;
            Engine.Each("OnApplicationQuit", false);
        }

        public static void Reset()
        {
            foreach (GameObject go in Engine.Objects())
                if (go.transform.parent == null) Engine.DestroyNow(go);
            Engine.Clear();
            lock (s_Lock) s_Posted.Clear();
            s_Scenes.Clear();
            Resources.s_Cache.Clear();
            PlayerPrefs.s_Values = null;
            Time.Reset();
            Application.s_LoadedLevelName = "";
            QuitRequested = false;
            s_QuitSent = false;
        }
    }

    internal static class Engine
    {
        internal static int s_Building;
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<ResourceRequest> s_Requests = new List<ResourceRequest>();
        static string s_PendingScene;
        static AsyncOperation s_PendingOp;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float at, rate;
        }

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static GameObject[] Objects() { return s_Objects.ToArray(); }

        internal static bool IsLoading { get { return s_PendingScene != null; } }

        internal static void Clear()
        {
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Invokes.Clear();
            s_Destroys.Clear();
            s_Requests.Clear();
            s_PendingScene = null;
            s_PendingOp = null;
        }

        internal static void Guard(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogException(e);
            }
        }

        // ---- lifecycle ----

        static bool Alive(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && !mb.m_GameObject.m_Destroyed;
        }

        static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> s_Methods = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

        // Finds a message method by name, public or not, on the script's class or its bases, as Unity does.
        static object Call(MonoBehaviour mb, string message)
        {
            KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(mb.GetType(), message);
            MethodInfo m;
            if (!s_Methods.TryGetValue(key, out m))
            {
                for (Type t = key.Key; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                s_Methods[key] = m;
            }
            if (m == null) return null;
            object result = null;
            Guard(() => result = m.Invoke(mb, null));
            return result;
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.m_GameObject.m_IsAsset) return;
            s_Behaviours.Add(mb);
            if (s_Building == 0 && c.m_GameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (Alive(mb) && mb.enabled && !mb.m_OnEnableCalled && mb.m_GameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable");
        }

        static List<MonoBehaviour> BehavioursIn(GameObject root, bool activeOnly)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Gather(root.transform, activeOnly, list);
            return list;
        }

        static void Gather(Transform t, bool activeOnly, List<MonoBehaviour> list)
        {
            if (activeOnly && !t.m_GameObject.m_ActiveSelf) return;
            foreach (Component c in t.m_GameObject.m_Components)
                if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
            foreach (Transform child in t.m_Children) Gather(child, activeOnly, list);
        }

        internal static void Activate(GameObject go)
        {
            if (go.m_IsAsset || s_Building > 0 || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in BehavioursIn(go, true))
                if (Alive(mb) && mb.m_GameObject.activeInHierarchy) Wake(mb);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (MonoBehaviour mb in BehavioursIn(go, false))
            {
                Sleep(mb);
                StopCoroutines(mb);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.m_GameObject.m_IsAsset || !mb.m_Awoken || !mb.m_GameObject.activeInHierarchy) return;
            if (mb.enabled) Wake(mb);
            else Sleep(mb);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            Component comp = obj as Component;
            if (go == null && comp == null) { obj.m_Destroyed = true; return; }
            if (comp is Transform) { go = comp.m_GameObject; comp = null; }
            if (go != null)
            {
                List<MonoBehaviour> list = BehavioursIn(go, false);
                foreach (MonoBehaviour mb in list) Sleep(mb);
                foreach (MonoBehaviour mb in list)
                    if (mb.m_Awoken) Call(mb, "OnDestroy");
                Transform t = go.transform;
                if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
                MarkDestroyed(t);
                return;
            }
            MonoBehaviour b = comp as MonoBehaviour;
            if (b != null)
            {
                Sleep(b);
                if (b.m_Awoken) Call(b, "OnDestroy");
                Forget(b);
            }
            comp.m_GameObject.m_Components.Remove(comp);
            comp.m_Destroyed = true;
        }

        static void MarkDestroyed(Transform t)
        {
            GameObject go = t.m_GameObject;
            go.m_Destroyed = true;
            s_Objects.Remove(go);
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                if (c is MonoBehaviour) Forget((MonoBehaviour)c);
            }
            foreach (Transform child in t.m_Children) MarkDestroyed(child);
        }

        static void Forget(MonoBehaviour mb)
        {
            s_Behaviours.Remove(mb);
            StopCoroutines(mb);
            s_Invokes.RemoveAll(i => i.target == mb);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_Owner = owner, m_Routine = routine };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner == owner && co.m_Routine == routine) co.m_Done = true;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner == owner) co.m_Done = true;
        }

        static void Advance(Coroutine co)
        {
            co.m_LastFrame = Time.frameCount;
            co.m_Wait = null;
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more = false;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0) co.m_Done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { co.m_Stack.Push((IEnumerator)y); continue; }
                co.m_Wait = y;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) co.m_ResumeAt = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || co.m_LastFrame == Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= co.m_ResumeAt;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (!co.m_Done && Ready(co, endOfFrame)) Advance(co);
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        // ---- invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate)
        {
            s_Invokes.Add(new Invocation { target = mb, method = method, at = Time.time + Math.Max(0f, time), rate = rate });
        }

        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_Invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));
        }

        internal static bool IsInvoking(MonoBehaviour mb, string method)
        {
            return s_Invokes.Exists(i => i.target == mb && i.method == method);
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(inv) || Time.time < inv.at) continue;
                if (inv.rate > 0f) inv.at += inv.rate;
                else s_Invokes.Remove(inv);
                if (Alive(inv.target)) Call(inv.target, inv.method);
            }
        }

        // ---- scenes ----

        internal static AsyncOperation RequestScene(string name)
        {
            if (!Host.s_Scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            s_PendingScene = name;
            s_PendingOp = new AsyncOperation();
            return s_PendingOp;
        }

        /// <summary>
        /// The requested scene loads at the start of the Frame after the request, and the operation
        /// LoadLevelAsync returned is done within that same Frame; Unity's asynchronous load can
        /// span several frames and reports progress meanwhile.
        /// </summary>
        static void LoadPendingScene()
        {
            string name = s_PendingScene;
            AsyncOperation op = s_PendingOp;
            s_PendingScene = null;
            s_PendingOp = null;
            foreach (GameObject go in Objects())
                if (go.transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
            Application.s_LoadedLevelName = name;
            // As in a loaded scene, every object and Inspector value is in place before any wakes.
            s_Building++;
            try { Guard(Host.s_Scenes[name]); }
            finally { s_Building--; }
            foreach (GameObject go in Objects())
                if (go.transform.m_Parent == null) Activate(go);
            op.m_Done = true;
        }

        // ---- the frame ----

        internal static void Each(string message, bool needStarted)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (Alive(mb) && (mb.m_Started || !needStarted) && mb.enabled && mb.m_Awoken && mb.m_GameObject.activeInHierarchy)
                    Call(mb, message);
        }

        internal static void Frame()
        {
            if (s_PendingScene != null) LoadPendingScene();
            foreach (ResourceRequest r in s_Requests) r.m_Done = true;
            s_Requests.Clear();
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!Alive(mb) || mb.m_Started || !mb.m_Awoken || !mb.enabled || !mb.m_GameObject.activeInHierarchy) continue;
                mb.m_Started = true;
                IEnumerator routine = Call(mb, "Start") as IEnumerator;
                if (routine != null) mb.StartCoroutine(routine);
            }
            // Unlike Unity, which runs FixedUpdate on its fixed timestep zero or more times a
            // frame, this runs it exactly once per Frame, before Update, with the frame's own
            // delta.
            Each("FixedUpdate", true);
            Each("Update", true);
            RunCoroutines(false);
            RunInvokes();
            Each("LateUpdate", true);
            RunCoroutines(true);
            foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
            {
                if (Time.time < d.Value) continue;
                s_Destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Sums the host's steps, unscaled, where Unity's reads the wall clock.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Application
    {
        internal static string s_LoadedLevelName = "";

        public static string loadedLevelName { get { return s_LoadedLevelName; } }

        public static bool isLoadingLevel { get { return Engine.IsLoading; } }

        /// <summary>
        /// Unity gives a per-platform folder; here it is Host.DataPath, else the GAME_DATA_PATH
        /// environment variable, else a persistent folder beside the program.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string p = Host.DataPath ?? Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(AppContext.BaseDirectory, "persistent");
                return p;
            }
        }

        public static void LoadLevel(string name)
        {
            Engine.RequestScene(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            return Engine.RequestScene(name);
        }

        /// <summary>
        /// Unlike Unity's player, the process keeps running: Host.Quit only sets QuitRequested and
        /// sends OnApplicationQuit, and the host decides when to stop.
        /// </summary>
        public static void Quit()
        {
            Host.Quit();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(sceneName);
        }
    }
}
