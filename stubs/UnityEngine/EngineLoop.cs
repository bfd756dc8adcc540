// The frame loop of the engine stand-in (no Unity counterpart; the Unity player does this part).
// Stand-in-only API, for the host program and tests:
//   public static string DataFolder { get; set; }      PlayerPrefs and Application's data paths live here;
//                                                       default: env FIGHTCORPSE_DATA, else "<current dir>/data"
//   public static string ResourcesFolder { get; set; } the Resources folder; default <AppContext.BaseDirectory>/Resources
//   public static string ServerAddress { get; set; }   where WWW sends requests (scheme://host:port);
//                                                       default: env FIGHTCORPSE_SERVER, else "http://127.0.0.1:8650"
//   public static void Step()                          runs one frame of 1/30 s
//   public static float Speed { get; set; }            frames are paced at Speed times real time, as the game's
//                                                       background threads (the local save) expect frames to take
//                                                       real time; default: env FIGHTCORPSE_SPEED, else 4
//   public static void Run(float seconds)              steps until that much unscaled game time has passed (stops at quit)
//   public static void PressKey(KeyCode key)           the key is down during the next frame
//   public static bool HasQuit { get; }                Application.Quit was called
//   public static IEnumerable<GameObject> RootObjects  the scene's root objects in creation order
// Start: new GameObject("Main").AddComponent<GameMain>(); then call Step() in a loop.
// A frame: advance Time, deliver key presses, finish a pending level load, Start (and, in the first
// frame, OnApplicationFocus(true)), FixedUpdate (fixed steps of Time.fixedDeltaTime), coroutines and
// Invokes due, Update, engine components (navigation, animation, audio, particles), LateUpdate,
// trigger checks, end-of-frame coroutines, then the Destroy calls due.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene's state in static lists: objects, scripts, engine-updated components,
    /// colliders, coroutines, Invokes and pending destroys. GameObject, Component and Time calls
    /// register with it, so one Step drives all of them in a fixed order. A Step called while
    /// another is running returns at once, so game code can't nest frames.
    /// </summary>
    public static class EngineLoop
    {
        static string s_DataFolder, s_ResourcesFolder, s_ServerAddress;

        public static string DataFolder
        {
            get
            {
                if (s_DataFolder == null)
                {
                    string env = Environment.GetEnvironmentVariable("FIGHTCORPSE_DATA");
                    s_DataFolder = !string.IsNullOrEmpty(env) ? env : Path.Combine(Directory.GetCurrentDirectory(), "data");
                }
                Directory.CreateDirectory(s_DataFolder);
                return s_DataFolder;
            }
            set { s_DataFolder = value; PlayerPrefs.Reload(); }
        }

        public static string ResourcesFolder
        {
            get { return s_ResourcesFolder ?? (s_ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources")); }
            set { s_ResourcesFolder = value; Resources.ClearIndex(); }
        }

        public static string ServerAddress
        {
            get
            {
                if (s_ServerAddress != null) return s_ServerAddress;
                string env = Environment.GetEnvironmentVariable("FIGHTCORPSE_SERVER");
                return !string.IsNullOrEmpty(env) ? env : "http://127.0.0.1:8650";
            }
            set { s_ServerAddress = value; }
        }

        public static bool HasQuit { get; private set; }

        public static IEnumerable<GameObject> RootObjects
        {
            get
            {
                foreach (GameObject go in s_Objects.ToArray())
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null) yield return go;
            }
        }

        public static void PressKey(KeyCode key) { Input.Press(key); }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Time.FrameStep - 1e-3);
            for (int i = 0; i < frames && !HasQuit; i++) Step();
        }

        static readonly System.Diagnostics.Stopwatch s_Clock = System.Diagnostics.Stopwatch.StartNew();
        /// <summary>
        /// A FIGHTCORPSE_SPEED that is missing, not a number or not above zero gives 4; the setter
        /// takes the value as given.
        /// </summary>
        static float s_Speed = float.TryParse(Environment.GetEnvironmentVariable("FIGHTCORPSE_SPEED"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float speed) && speed > 0f ? speed : 4f;
        public static float Speed { get { return s_Speed; } set { s_Speed = value; } }

        public static void Step()
        {
            if (s_InStep) return;
            // At Speed 4, a frame of 1/30 s is due after (1/30) / 4 * 1000 ≈ 8 ms of wall clock,
            // counted from the previous Step's start; a frame that already took longer sleeps not
            // at all.
            int wait = (int)(Time.FrameStep / s_Speed * 1000f - s_Clock.ElapsedMilliseconds);
            if (wait > 0) System.Threading.Thread.Sleep(wait);
            s_Clock.Restart();
            s_InStep = true;
            try
            {
                Time.Advance();
                Input.NewFrame();
                if (s_PendingLevel != null) FinishLevelLoad();
                RunStarts();
                // Only the first frame sends OnApplicationFocus(true); unlike a Unity player, no
                // later focus or pause messages are ever sent.
                if (Time.frameCount == 1)
                    foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                        if (Runs(mb)) SendIfPresent(mb, "OnApplicationFocus", true);

                s_FixedAccumulator += Time.deltaTime;
                while (Time.fixedDeltaTime > 0f && s_FixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
                {
                    s_FixedAccumulator -= Time.fixedDeltaTime;
                    Time.s_InFixedStep = true;
                    try
                    {
                        foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                            if (Runs(mb) && mb.m_Started) CallIfPresent(mb, "FixedUpdate");
                        foreach (Component c in s_EngineComponents.ToArray())
                            if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) c.EngineFixedUpdate(Time.fixedDeltaTime);
                    }
                    finally { Time.s_InFixedStep = false; }
                }

                RunCoroutines(false);
                RunInvokes();

                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                {
                    if (!Runs(mb)) continue;
                    if (!mb.m_Started) { CallStart(mb); if (!Runs(mb)) continue; }
                    CallIfPresent(mb, "Update");
                }
                foreach (Component c in s_EngineComponents.ToArray())
                    if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) c.EngineUpdate(Time.deltaTime);
                foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                    if (Runs(mb) && mb.m_Started) CallIfPresent(mb, "LateUpdate");

                // Trigger contacts are checked once per frame, after LateUpdate, unlike Unity,
                // which reports them in its physics step right after FixedUpdate.
                Physics.CheckTriggers();
                RunCoroutines(true);
                ProcessDestroys();
                s_Coroutines.RemoveAll(c => c.m_Done);
            }
            finally { s_InStep = false; }
        }

        // ---------------- scene bookkeeping ----------------
        static bool s_InStep;
        static float s_FixedAccumulator;
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<Component> s_EngineComponents = new List<Component>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();

        internal static void RegisterObject(GameObject go) { s_Objects.Add(go); }

        internal static void RegisterComponent(Component c)
        {
            if (c is MonoBehaviour) s_Behaviours.Add((MonoBehaviour)c);
            if (c.HasEngineUpdate) s_EngineComponents.Add(c);
            if (c is Collider) s_Colliders.Add((Collider)c);
        }

        static void UnregisterComponent(Component c)
        {
            if (c is MonoBehaviour) s_Behaviours.Remove((MonoBehaviour)c);
            if (c.HasEngineUpdate) s_EngineComponents.Remove(c);
            if (c is Collider) s_Colliders.Remove((Collider)c);
        }

        /// <summary>Moves an object and its children into the scene (a copy of a template) or out of it.</summary>
        internal static void SetInScene(GameObject go, bool inScene)
        {
            if (go.m_InScene == inScene) return;
            go.m_InScene = inScene;
            if (inScene) { s_Objects.Add(go); foreach (Component c in go.m_Components) RegisterComponent(c); }
            else { s_Objects.Remove(go); foreach (Component c in go.m_Components) UnregisterComponent(c); }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) SetInScene(child.m_GameObject, inScene);
        }

        /// <summary>Active objects of the scene, roots in creation order, each followed by its active children.</summary>
        internal static IEnumerable<GameObject> ActiveObjects()
        {
            foreach (GameObject root in s_Objects.ToArray())
            {
                if (root.m_Destroyed || root.m_Transform.m_Parent != null || !root.m_ActiveSelf) continue;
                foreach (GameObject go in Walk(root)) yield return go;
            }
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (!child.m_GameObject.m_Destroyed && child.m_GameObject.m_ActiveSelf)
                    foreach (GameObject g in Walk(child.m_GameObject)) yield return g;
        }

        internal static IEnumerable<Component> ActiveComponents(Type type)
        {
            foreach (GameObject go in ActiveObjects())
                foreach (Component c in go.m_Components.ToArray())
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
        }

        static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Stack<GameObject> stack = new Stack<GameObject>();
            stack.Push(go);
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                list.Add(g);
                for (int i = g.m_Transform.m_Children.Count - 1; i >= 0; i--) stack.Push(g.m_Transform.m_Children[i].m_GameObject);
            }
            return list;
        }

        // ---------------- lifecycle ----------------
        static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject.activeInHierarchy;
        }

        static void CallIfPresent(MonoBehaviour mb, string name) { Messages.CallLifecycle(mb, name); }

        static void SendIfPresent(MonoBehaviour mb, string name, object arg)
        {
            System.Reflection.MethodInfo m = Messages.Find(mb.GetType(), name, 1);
            if (m != null) Messages.Call(mb, m, arg, true);
        }

        static void CallStart(MonoBehaviour mb)
        {
            mb.m_Started = true;
            Messages.CallLifecycle(mb, "Start");
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Started && Runs(mb)) CallStart(mb);
        }

        /// <summary>Awake (once) then OnEnable, for a script whose object is active in the hierarchy.</summary>
        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.m_Destroyed) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.CallLifecycle(mb, "Awake");
                if (mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
            }
            if (mb.m_Enabled) CallOnEnable(mb);
        }

        internal static void CallOnEnable(MonoBehaviour mb)
        {
            if (mb.m_EnableCalled) return;
            mb.m_EnableCalled = true;
            Messages.CallLifecycle(mb, "OnEnable");
        }

        internal static void CallOnDisable(MonoBehaviour mb)
        {
            if (!mb.m_EnableCalled) return;
            mb.m_EnableCalled = false;
            Messages.CallLifecycle(mb, "OnDisable");
        }

        /// <summary>The object's active-in-hierarchy state changed: Awake/OnEnable or OnDisable (and stop coroutines) down the tree.</summary>
        internal static void PropagateActive(GameObject go, bool active)
        {
            if (go.m_Destroyed || go.activeInHierarchy != active) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (go.activeInHierarchy != active) return;
                if (active) Activate(mb);
                else { CallOnDisable(mb); StopCoroutines(mb, co => true); }
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf && child.m_Parent == go.m_Transform) PropagateActive(child.m_GameObject, active);
        }

        // ---------------- destruction ----------------
        struct PendingDestroy { public Object obj; public double due; }
        static readonly List<PendingDestroy> s_PendingDestroys = new List<PendingDestroy>();

        internal static void ScheduleDestroy(Object obj, float t)
        {
            s_PendingDestroys.Add(new PendingDestroy { obj = obj, due = Time.s_Time + Math.Max(0f, t) });
        }

        static void ProcessDestroys()
        {
            if (s_PendingDestroys.Count == 0) return;
            List<PendingDestroy> due = s_PendingDestroys.FindAll(p => p.due <= Time.s_Time + 1e-9);
            s_PendingDestroys.RemoveAll(p => p.due <= Time.s_Time + 1e-9);
            foreach (PendingDestroy p in due) DestroyNow(p.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject) DestroyGameObject((GameObject)obj);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (obj is Component) DestroyComponent((Component)obj);
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            List<GameObject> tree = Subtree(go);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour) CallOnDisable((MonoBehaviour)c);
            foreach (GameObject g in tree)
                foreach (Component c in g.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed) continue;
                    StopCoroutines(mb, co => true);
                    CancelInvokes(mb, null);
                    if (mb.m_Awoken) Messages.CallLifecycle(mb, "OnDestroy");
                }
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null) parent.m_Children.Remove(go.m_Transform);
            foreach (GameObject g in tree)
            {
                if (g.m_Destroyed) continue;
                if (g.m_InScene) s_Objects.Remove(g);
                foreach (Component c in g.m_Components)
                {
                    if (g.m_InScene) UnregisterComponent(c);
                    c.m_Destroyed = true;
                }
                g.m_Destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                CallOnDisable(mb);
                StopCoroutines(mb, co => true);
                CancelInvokes(mb, null);
                if (mb.m_Awoken) Messages.CallLifecycle(mb, "OnDestroy");
            }
            GameObject go = c.m_GameObject;
            if (go != null)
            {
                go.m_Components.Remove(c);
                if (go.m_InScene) UnregisterComponent(c);
            }
            c.m_Destroyed = true;
        }

        // ---------------- coroutines ----------------
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            Coroutine co = new Coroutine { m_Owner = mb, m_Root = routine, m_MethodName = methodName };
            co.m_Stack.Add(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.m_Owner == (object)mb && !co.m_Done && match(co)) co.m_Done = true;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { co.m_Done = true; continue; }
                if (co.m_EndOfFrame != endOfFrame) continue;
                if (!endOfFrame)
                {
                    if (Time.frameCount <= co.m_WaitFrame) continue;
                    if (co.m_WaitUntilTime >= 0f && Time.time < co.m_WaitUntilTime) continue;
                    if (co.m_WaitCondition != null && !co.m_WaitCondition()) continue;
                }
                Advance(co);
            }
        }

        /// <summary>Runs the coroutine until its next yield and records what that yield waits for.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { co.m_Done = true; return; }
                IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, co.m_Owner); co.m_Done = true; return; }
                if (co.m_Done) return;
                if (!more) { co.m_Stack.RemoveAt(co.m_Stack.Count - 1); continue; }
                object y = top.Current;
                co.m_WaitFrame = Time.frameCount;
                co.m_WaitUntilTime = -1f;
                co.m_WaitCondition = null;
                co.m_EndOfFrame = false;
                if (y is IEnumerator) { co.m_Stack.Add((IEnumerator)y); continue; }
                // Any yielded value not handled below, such as WaitForFixedUpdate, only waits
                // until the next frame's coroutine pass, unlike Unity, which resumes
                // WaitForFixedUpdate after the next FixedUpdate. A WaitForEndOfFrame yielded
                // outside a Step likewise counts as a one-frame wait.
                if (y is WaitForSeconds) co.m_WaitUntilTime = Time.time + ((WaitForSeconds)y).m_Seconds;
                else if (y is WaitForEndOfFrame) co.m_EndOfFrame = s_InStep;
                else if (y is Coroutine) { Coroutine other = (Coroutine)y; co.m_WaitCondition = () => other.m_Done; }
                else if (y is AsyncOperation) { AsyncOperation op = (AsyncOperation)y; co.m_WaitCondition = () => op.isDone; }
                else if (y is WWW) { WWW w = (WWW)y; co.m_WaitCondition = () => w.isDone; }
                return;
            }
        }

        // ---------------- invoke ----------------
        sealed class InvokeEntry { public MonoBehaviour mb; public string name; public double due; public float repeat; public int frame; public bool cancelled; }
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            if (Messages.Find(mb.GetType(), name, -1) == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            s_Invokes.Add(new InvokeEntry { mb = mb, name = name, due = Time.s_Time + Math.Max(0f, time), repeat = repeat, frame = Time.frameCount });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (e.mb == (object)mb && (name == null || e.name == name)) e.cancelled = true;
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour mb, string name)
        {
            foreach (InvokeEntry e in s_Invokes)
                if (!e.cancelled && e.mb == (object)mb && (name == null || e.name == name)) return true;
            return false;
        }

        static void RunInvokes()
        {
            while (true)
            {
                InvokeEntry next = null;
                foreach (InvokeEntry e in s_Invokes)
                    if (!e.cancelled && e.frame < Time.frameCount && e.due <= Time.s_Time + 1e-9 && (next == null || e.due < next.due)) next = e;
                if (next == null) break;
                if (next.mb.m_Destroyed) { next.cancelled = true; s_Invokes.Remove(next); continue; }
                if (next.repeat > 0f) { next.due += next.repeat; next.frame = Time.frameCount; }
                else { next.cancelled = true; s_Invokes.Remove(next); }
                MethodInfo m = Messages.Find(next.mb.GetType(), next.name, -1);
                if (m != null) Messages.Call(next.mb, m, null, false);
            }
            s_Invokes.RemoveAll(e => e.cancelled);
        }

        // ---------------- levels and quitting ----------------
        static string s_PendingLevel;
        static AsyncOperation s_PendingLevelOp;

        internal static AsyncOperation LoadLevel(string name)
        {
            s_PendingLevel = name ?? string.Empty;
            s_PendingLevelOp = new AsyncOperation();
            return s_PendingLevelOp;
        }

        static void FinishLevelLoad()
        {
            string name = s_PendingLevel;
            AsyncOperation op = s_PendingLevelOp;
            s_PendingLevel = null;
            s_PendingLevelOp = null;
            foreach (GameObject root in new List<GameObject>(RootObjects))
                if (!root.m_DontDestroyOnLoad) DestroyNow(root);
            // Unlike Unity, which loads a scene from the build, a level here is a prefab at
            // Resources/Scenes/<name>, instantiated as a single root. loadedLevel counts loads
            // instead of giving a build index. A name with no such prefab still clears the scene
            // and completes the operation.
            GameObject scene = Resources.Load<GameObject>("Scenes/" + name);
            if (scene != null) Object.Instantiate(scene).name = scene.name;
            Application.s_LoadedLevelName = name;
            Application.s_LoadedLevel++;
            op.m_IsDone = true;
        }

        /// <summary>
        /// Unlike a Unity player, which goes on to disable and destroy the scene, quitting only
        /// sends OnApplicationQuit to awoken scripts, including disabled ones, and sets HasQuit.
        /// Run stops on that flag; Step does not.
        /// </summary>
        internal static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (!mb.m_Destroyed && mb.m_Awoken) CallIfPresent(mb, "OnApplicationQuit");
        }
    }
}
