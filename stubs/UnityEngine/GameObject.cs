// Stand-in for Unity's engine: GameObject, Component, Behaviour, MonoBehaviour, StateMachineBehaviour and coroutine types.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal Transform tr;
        internal readonly List<Component> comps = new List<Component>();
        internal bool active = true, asset, keep;
        string tagName = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components ?? new Type[0], typeof(RectTransform)) >= 0)
        {
            foreach (Type t in components ?? new Type[0])
            {
                if (t != typeof(RectTransform)) AddComponent(t);
            }
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            Attach(rect ? new RectTransform() : new Transform());
            EngineLoop.Register(this);
        }

        GameObject Live() { if (IsDestroyed) throw Missing(); return this; }

        public Transform transform => Live().tr;
        /// <summary>
        /// Null is stored as "Untagged" and any other string is kept as given, unlike Unity, which
        /// throws for a tag that is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return tagName; } set { tagName = value ?? "Untagged"; } }
        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = tr; t != null; t = t.parentT)
                {
                    if (!t.go.active) return false;
                }
                return true;
            }
        }

        public bool CompareTag(string t) => tagName == t;

        public void SetActive(bool value)
        {
            Live();
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) EngineLoop.HierarchyChanged(this, !was);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            c.tr = tr ?? (Transform)c;
            if (tr == null) tr = (Transform)c;
            comps.Add(c);
            if (c is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Live();
            if (typeof(Transform).IsAssignableFrom(type)) { Debug.LogError("Can't add component '" + type.Name + "' to " + name + " because it already has a Transform."); return null; }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                // Only the first type of each RequireComponent is honoured here, while Unity also
                // adds the second and third types the attribute can name.
                Type need = r.m_Type0;
                if (need != null && !need.IsAbstract && GetComponent(need) == null) AddComponent(need);
            }
            var c = (Component)Create(type);
            Attach(c);
            try { c.OnAttached(); }
            catch (Exception e) { EngineLoop.Report(e, c, "OnAttached"); }
            if (c is MonoBehaviour mb && EngineLoop.building == 0 && activeInHierarchy && !EngineLoop.IsAsset(this)) EngineLoop.Activate(mb);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in Live().comps)
            {
                if (c is T t) return t;
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in Live().comps)
            {
                if (type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (Component c in Live().comps)
            {
                if (c is T t) l.Add(t);
            }
            return l.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var l = new List<T>();
            Collect(Live(), l, includeInactive || activeInHierarchy, includeInactive);
            return l.ToArray();
        }

        static void Collect<T>(GameObject g, List<T> l, bool parentOk, bool includeInactive)
        {
            if (!parentOk || (!includeInactive && !g.active)) return;
            foreach (Component c in g.comps)
            {
                if (c is T t) l.Add(t);
            }
            foreach (Transform child in g.tr.children)
            {
                Collect(child.go, l, true, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = Live().tr; t != null; t = t.parentT)
            {
                if (!t.go.activeInHierarchy) continue;
                foreach (Component c in t.go.comps)
                {
                    if (c is T x) return x;
                }
            }
            return default;
        }

        /// <summary>
        /// Receivers are called whether or not the object is active in the hierarchy, unlike Unity,
        /// which sends no messages to inactive objects.
        /// </summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (Component c in Live().comps.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.IsDestroyed) found |= EngineLoop.Call(mb, methodName, value);
            }
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            for (Transform t = Live().tr; t != null; t = t.parentT)
            {
                foreach (Component c in t.go.comps.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.IsDestroyed) found |= EngineLoop.Call(mb, methodName, value);
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject g in EngineLoop.SceneObjects)
            {
                if (!g.activeInHierarchy || g.name != parts[parts.Length - 1]) continue;
                Transform t = g.tr;
                int i = parts.Length - 2;
                for (; i >= 0 && parts[i].Length > 0; i--)
                {
                    t = t.parentT;
                    if (t == null || t.go.name != parts[i]) break;
                }
                if ((i < 0 || parts[i].Length == 0) && (!rooted || t.parentT == null)) return g;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);

        /// <summary>
        /// An undefined tag just matches nothing here, giving null, or an empty array from
        /// FindGameObjectsWithTag, unlike Unity, which throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject g in EngineLoop.SceneObjects)
            {
                if (g.tagName == tag && g.activeInHierarchy) return g;
            }
            return null;
        }

        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var l = new List<GameObject>();
            foreach (GameObject g in EngineLoop.SceneObjects)
            {
                if (g.tagName == tag && g.activeInHierarchy) l.Add(g);
            }
            return l.ToArray();
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal Transform tr;

        public GameObject gameObject { get { if (IsDestroyed) throw Missing(); return go; } }
        public Transform transform { get { if (IsDestroyed) throw Missing(); return tr; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();

        internal virtual void OnAttached() { }
        internal virtual void OnClonedFrom(Component source) { }
        internal virtual void OnEngineDestroy() { }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour mb && !IsDestroyed) EngineLoop.EnabledChanged(mb);
            }
        }

        public bool isActiveAndEnabled => on && !IsDestroyed && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, isOn;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartRoutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            if (EngineLoop.Invoke(this, methodName, value, out object r) && r is IEnumerator e) return EngineLoop.StartRoutine(this, e, methodName);
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopCoroutine(string methodName) => EngineLoop.StopRoutines(this, c => c.method == methodName);
        public void StopAllCoroutines() => EngineLoop.StopRoutines(this, c => true);

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time, -1f);
        public void CancelInvoke() => EngineLoop.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => EngineLoop.CancelInvokes(this, methodName);
    }

    /// <summary>
    /// Derives straight from Object in this stub, while Unity's StateMachineBehaviour is a
    /// ScriptableObject.
    /// </summary>
    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string method;
        internal bool done;
        internal Coroutine parent;
        internal object wait;
        internal int frame;
        internal double until;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
