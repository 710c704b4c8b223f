// Stand-in for Unity's engine: the player loop (scene loads, lifecycle messages, frames, coroutines, invokes, destroys) and host controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Drives a simulated Unity player loop from the host, with scenes registered as build actions.
    /// Objects created between BeginBuild and EndBuild are woken and enabled together when the
    /// build ends. Each RunFrame advances a fixed clock and reads host input, then runs Start,
    /// fixed steps, Update, coroutines, invokes, LateUpdate, rendering and deferred destroys, and
    /// finally any scene load requested during the frame. Lifecycle messages are found by name
    /// through reflection, with one cached zero-parameter and one single-parameter overload per
    /// type.
    /// </summary>
    public static class EngineLoop
    {
        /// <summary>
        /// Every frame advances by exactly this much unscaled time. Unity's frame delta instead
        /// follows the real elapsed time.
        /// </summary>
        public const float FrameTime = 1f / 60f;

        internal static double time, fixedAcc;
        internal static float delta, unscaledDelta, fixedDelta = 0.02f, scale = 1f;
        internal static int frame, building;
        internal static bool inFixed, inFrame;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> timed = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();
        static readonly List<HostTouch> hostTouches = new List<HostTouch>();
        static readonly Dictionary<(Type, string), (MethodInfo, MethodInfo)> methods = new Dictionary<(Type, string), (MethodInfo, MethodInfo)>();
        static string pendingLoad, prefsPath;

        sealed class Invocation
        {
            public MonoBehaviour mb;
            public string name;
            public double due;
            public float rate;
            public bool dead;
        }

        sealed class HostTouch
        {
            public int id;
            public Vector2 pos, shown;
            public bool fresh = true, released, gone;
        }

        public static Action<string> LogHandler = Console.WriteLine;
        public static string LoadedSceneName { get; private set; } = "";
        /// <summary>
        /// The screen size is fixed in this stub, whereas Unity reports the size of the actual
        /// display or window.
        /// </summary>
        public static int ScreenWidth { get; } = 1920;
        public static int ScreenHeight { get; } = 1080;

        public static string PlayerPrefsPath
        {
            get
            {
                if (prefsPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS");
                    prefsPath = string.IsNullOrEmpty(env) ? "playerprefs.txt" : env;
                }
                return prefsPath;
            }
            set { prefsPath = value; PlayerPrefs.Drop(); }
        }

        internal static IEnumerable<GameObject> SceneObjects
        {
            get
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    GameObject g = objects[i];
                    if (!g.IsDestroyed && !IsAsset(g)) yield return g;
                }
            }
        }

        internal static IEnumerable<T> ActiveComponents<T>()
        {
            foreach (GameObject g in SceneObjects)
            {
                if (!g.activeInHierarchy) continue;
                for (int i = 0; i < g.comps.Count; i++)
                {
                    if (g.comps[i] is T t && !g.comps[i].IsDestroyed) yield return t;
                }
            }
        }

        internal static bool IsAsset(GameObject g) => g.tr.root.go.asset;
        internal static void Register(GameObject g) => objects.Add(g);

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterResource(string path, Object obj)
        {
            Resources.assets[path] = obj;
            GameObject g = obj as GameObject ?? (obj as Component)?.go;
            if (g != null) MakeAsset(g.tr.root.go);
        }

        public static void MakeAsset(GameObject go)
        {
            go.asset = true;
            if (go.tr.parentT != null) go.tr.SetParent(null, true);
            Walk(go, true, g =>
            {
                foreach (Component c in g.comps)
                {
                    if (c is MonoBehaviour mb) { mb.isOn = false; StopRoutines(mb, r => true); }
                }
            });
        }

        public static void LoadScene(string name)
        {
            pendingLoad = null;
            foreach (GameObject g in new List<GameObject>(SceneObjects))
            {
                if (g.tr.parentT == null && !g.keep) DestroyNow(g);
            }
            LoadedSceneName = name;
            BeginBuild();
            try
            {
                if (scenes.TryGetValue(name, out Action build)) build?.Invoke();
            }
            catch (Exception e) { Report(e, null, "building scene " + name); }
            finally { EndBuild(); }
            foreach (AsyncOperation op in pendingOps) op.isDone = true;
            pendingOps.Clear();
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            var op = new AsyncOperation();
            // A load requested during a frame runs after that frame's destroys and completes every
            // pending operation at once. The load is therefore never spread over several frames,
            // as Unity's asynchronous loads can be.
            if (inFrame) { pendingLoad = name; pendingOps.Add(op); }
            else { LoadScene(name); op.isDone = true; }
            return op;
        }

        public static void BeginBuild() => building++;

        public static void EndBuild()
        {
            if (building == 0 || --building > 0) return;
            var list = new List<MonoBehaviour>();
            foreach (GameObject g in SceneObjects)
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.comps)
                {
                    if (c is MonoBehaviour mb && (!mb.awoken || (mb.on && !mb.isOn))) list.Add(mb);
                }
            }
            // Every Awake in the batch runs before any OnEnable here. Unity calls each script's
            // OnEnable right after its own Awake.
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.IsDestroyed && !mb.awoken && mb.go.activeInHierarchy) { mb.awoken = true; Call(mb, "Awake", null); }
            }
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.IsDestroyed && mb.go.activeInHierarchy && !IsAsset(mb.go)) Activate(mb);
            }
        }

        public static void RunFor(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
            for (int i = 0; i < n; i++) RunFrame();
        }

        public static void RunFrame()
        {
            if (inFrame) throw new InvalidOperationException("RunFrame called inside a frame.");
            inFrame = true;
            try
            {
                frame++;
                unscaledDelta = FrameTime;
                delta = FrameTime * scale;
                time += delta;
                UpdateInput();
                RunStarts();
                if (delta > 0f)
                {
                    fixedAcc += delta;
                    while (fixedAcc >= fixedDelta - 1e-6)
                    {
                        fixedAcc -= fixedDelta;
                        inFixed = true;
                        try
                        {
                            Broadcast("FixedUpdate");
                            Guard(() => EngineSystems.FixedStep(fixedDelta), "EngineSystems.FixedStep");
                        }
                        finally { inFixed = false; }
                    }
                }
                Broadcast("Update");
                RunRoutines();
                RunInvokes();
                Guard(() => EngineSystems.Frame(delta), "EngineSystems.Frame");
                Broadcast("LateUpdate");
                Guard(EngineSystems.Render, "EngineSystems.Render");
                RunDestroys();
                objects.RemoveAll(g => g.IsDestroyed);
                behaviours.RemoveAll(b => b.IsDestroyed);
                if (pendingLoad != null) LoadScene(pendingLoad);
            }
            finally { inFrame = false; }
        }

        public static void Reset()
        {
            pendingLoad = null;
            inFrame = false;
            building = 0;
            foreach (GameObject g in objects.ToArray())
            {
                if (!g.IsDestroyed && g.tr.parentT == null) DestroyNow(g);
            }
            objects.Clear();
            behaviours.Clear();
            pendingStarts.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            timed.Clear();
            pendingOps.Clear();
            Resources.assets.Clear();
            time = fixedAcc = 0;
            delta = unscaledDelta = 0f;
            fixedDelta = 0.02f;
            scale = 1f;

            inFixed = false;
            hostTouches.Clear();
            Input.current = new Touch[0];
            Input.keys.Clear();
            Input.hostKeys.Clear();
            PlayerPrefs.Drop();
            LoadedSceneName = "";
            Guard(EngineSystems.Reset, "EngineSystems.Reset");
        }

        public static void PressTouch(int fingerId, Vector2 position)
        {
            HostTouch h = hostTouches.Find(t => t.id == fingerId && !t.gone);
            if (h == null) hostTouches.Add(new HostTouch { id = fingerId, pos = position, shown = position });
            else { h.pos = position; h.released = false; }
        }

        public static void ReleaseTouch(int fingerId)
        {
            HostTouch h = hostTouches.Find(t => t.id == fingerId && !t.gone);
            if (h != null) h.released = true;
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) Input.hostKeys.Add(key);
            else Input.hostKeys.Remove(key);
        }

        static void UpdateInput()
        {
            Input.keys = new HashSet<KeyCode>(Input.hostKeys);
            hostTouches.RemoveAll(t => t.gone);
            var list = new List<Touch>();
            foreach (HostTouch h in hostTouches)
            {
                TouchPhase ph;
                if (h.fresh) { ph = TouchPhase.Began; h.fresh = false; }
                else if (h.released) { ph = TouchPhase.Ended; h.gone = true; }
                else ph = h.pos != h.shown ? TouchPhase.Moved : TouchPhase.Stationary;
                list.Add(new Touch { position = h.pos, phase = ph, fingerId = h.id });
                h.shown = h.pos;
            }
            Input.current = list.ToArray();
        }

        static void Guard(Action a, string what)
        {
            try { a(); }
            catch (Exception e) { Report(e, null, what); }
        }

        internal static void Report(Exception e, Component c, string method)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            string where = c is null ? " (" + method + ")" : " (" + c.GetType().Name + "." + method + " on " + (c.go != null ? c.go.name : "?") + ")";
            Debug.LogError(e.GetType().Name + ": " + e.Message + where + "\n" + e.StackTrace);
        }

        static (MethodInfo, MethodInfo) Lookup(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var r)) return r;
            MethodInfo m0 = null, m1 = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && m0 == null) m0 = m;
                    else if (n == 1 && m1 == null) m1 = m;
                }
            }
            return methods[(type, name)] = (m0, m1);
        }

        internal static bool Invoke(MonoBehaviour mb, string name, object arg, out object result)
        {
            result = null;
            (MethodInfo m0, MethodInfo m1) = Lookup(mb.GetType(), name);
            MethodInfo m = m0;
            object[] args = null;
            if (m1 != null && (arg != null || m0 == null))
            {
                Type pt = m1.GetParameters()[0].ParameterType;
                if (arg == null || pt.IsInstanceOfType(arg))
                {
                    m = m1;
                    args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
                }
                else if (m0 == null)
                {
                    Debug.LogError("Failed to call function " + name + " of class " + mb.GetType().Name + ": the parameter is a " + arg.GetType().Name + ".");
                    return true;
                }
            }
            if (m == null) return false;
            try { result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Report(e, mb, name); }
            return true;
        }

        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            bool found = Invoke(mb, name, arg, out object r);
            if (r is IEnumerator e) StartRoutine(mb, e, null);
            return found;
        }

        static void Broadcast(string message)
        {
            int n = behaviours.Count;
            for (int i = 0; i < n; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.IsDestroyed && mb.isOn && mb.started) Call(mb, message, null);
            }
        }

        static void RunStarts()
        {
            for (int guard = 0; pendingStarts.Count > 0 && guard < 100; guard++)
            {
                MonoBehaviour[] batch = pendingStarts.ToArray();
                pendingStarts.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.IsDestroyed || !mb.isOn || mb.started) continue;
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.IsDestroyed || !mb.on || mb.isOn || !mb.go.activeInHierarchy) return;
            mb.isOn = true;
            Call(mb, "OnEnable", null);
            if (!mb.started) pendingStarts.Add(mb);
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (!mb.isOn) return;
            mb.isOn = false;
            Call(mb, "OnDisable", null);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (!mb.on) Deactivate(mb);
            else if (building == 0 && mb.go.activeInHierarchy && !IsAsset(mb.go)) Activate(mb);
        }

        static void Walk(GameObject g, bool all, Action<GameObject> action)
        {
            action(g);
            foreach (Transform c in g.tr.children.ToArray())
            {
                if (all || c.go.active) Walk(c.go, all, action);
            }
        }

        internal static void HierarchyChanged(GameObject root, bool nowActive)
        {
            if (!nowActive)
            {
                Walk(root, false, g =>
                {
                    foreach (Component c in g.comps.ToArray())
                    {
                        if (c is MonoBehaviour mb) { Deactivate(mb); StopRoutines(mb, r => true); }
                    }
                });
            }
            else if (building == 0 && !IsAsset(root))
            {
                Walk(root, false, g =>
                {
                    foreach (Component c in g.comps.ToArray())
                    {
                        if (c is MonoBehaviour mb && !mb.IsDestroyed && g.activeInHierarchy) Activate(mb);
                    }
                });
            }
        }

        internal static void ActivateNew(List<GameObject> made)
        {
            if (building > 0) return;
            foreach (GameObject g in made)
            {
                if (g.IsDestroyed || !g.activeInHierarchy || IsAsset(g)) continue;
                foreach (Component c in g.comps.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.IsDestroyed && g.activeInHierarchy) Activate(mb);
                }
            }
        }

        internal static Coroutine StartRoutine(MonoBehaviour mb, IEnumerator routine, string method)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: the routine is null."); return null; }
            if (mb.IsDestroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + mb.go.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine, method = method };
            routines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { co.done = true; Report(e, co.owner, co.method ?? "coroutine"); return; }
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                Coroutine p = co.parent;
                if (p != null && !p.done && p.wait == co && !p.owner.IsDestroyed) Step(p);
                return;
            }
            object y = co.routine.Current;
            co.frame = frame;
            co.wait = y is IEnumerator sub ? StartRoutine(co.owner, sub, null) : y;
            if (co.wait is Coroutine child && !child.done) child.parent = co;
            if (y is WaitForSeconds w) co.until = time + w.seconds;
        }

        static bool Ready(Coroutine co)
        {
            switch (co.wait)
            {
                case WaitForSeconds _: return frame > co.frame && time >= co.until - 1e-5;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                // Any other yielded value resumes on the next frame's coroutine pass, after
                // Update, and this includes null and types such as WaitForEndOfFrame or
                // WaitForFixedUpdate. Unity resumes those two at the end of the frame and after
                // the next FixedUpdate.
                default: return frame > co.frame;
            }
        }

        static void RunRoutines()
        {
            int n = routines.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine co = routines[i];
                if (co.done) continue;
                if (co.owner.IsDestroyed) co.done = true;
                else if (Ready(co)) Step(co);
            }
            routines.RemoveAll(c => c.done);
        }

        internal static void StopRoutines(MonoBehaviour mb, Predicate<Coroutine> match)
        {
            foreach (Coroutine co in routines)
            {
                if (co.owner == (object)mb && !co.done && match(co)) co.done = true;
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float rate)
        {
            invokes.Add(new Invocation { mb = mb, name = name, due = time + delay, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour mb, string name)
        {
            foreach (Invocation v in invokes)
            {
                if (v.mb == (object)mb && (name == null || v.name == name)) v.dead = true;
            }
        }

        static void RunInvokes()
        {
            int n = invokes.Count;
            for (int i = 0; i < n; i++)
            {
                Invocation v = invokes[i];
                if (v.dead) continue;
                if (v.mb.IsDestroyed) { v.dead = true; continue; }
                if (time < v.due - 1e-5) continue;
                if (v.rate > 0f) v.due += v.rate;
                else v.dead = true;
                if (!Invoke(v.mb, v.name, null, out _)) Debug.LogError("Trying to Invoke method: " + v.mb.GetType().Name + "." + v.name + " couldn't be called.");
            }
            invokes.RemoveAll(v => v.dead);
        }

        internal static void ScheduleDestroy(Object o, float t)
        {
            if (t > 0f) timed.Add(new KeyValuePair<Object, double>(o, time + t));
            else doomed.Add(o);
        }

        static void RunDestroys()
        {
            for (int i = 0; i < timed.Count; i++)
            {
                if (time >= timed[i].Value - 1e-5) { doomed.Add(timed[i].Key); timed.RemoveAt(i--); }
            }
            for (int guard = 0; doomed.Count > 0 && guard < 100; guard++)
            {
                Object[] batch = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.IsDestroyed || o.dying) return;
            switch (o)
            {
                case GameObject g:
                    var all = new List<GameObject>();
                    Walk(g, true, all.Add);
                    foreach (GameObject x in all) x.dying = true;
                    if (g.activeInHierarchy) HierarchyChanged(g, false);
                    foreach (GameObject x in all)
                    {
                        foreach (Component c in x.comps.ToArray()) Finish(c);
                    }
                    if (g.tr.parentT != null && !g.tr.parentT.go.dying) g.tr.SetParentRaw(null);
                    foreach (GameObject x in all)
                    {
                        x.IsDestroyed = true;
                        foreach (Component c in x.comps) c.IsDestroyed = true;
                    }
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.go.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
                    break;
                case Component c:
                    c.dying = true;
                    Finish(c);
                    c.go.comps.Remove(c);
                    c.IsDestroyed = true;
                    break;
                default:
                    o.IsDestroyed = true;
                    break;
            }
        }

        static void Finish(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Deactivate(mb);
                StopRoutines(mb, r => true);
                if (mb.awoken) Call(mb, "OnDestroy", null);
            }
            else if (!(c is Transform))
            {
                try { c.OnEngineDestroy(); }
                catch (Exception e) { Report(e, c, "OnEngineDestroy"); }
            }
        }
    }
}
