// Stand-in for Unity's engine: Animator and the animator-controller stand-in (states, transitions, behaviours, events).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's Animator with a controller built in code, where each state lists the
    /// conditions and source states that let the animator jump into it. Each frame, Step enters the
    /// default state when none is current and takes the first matching transition. It then runs the
    /// state-machine behaviours and fires the due animation events, in time order, to the game
    /// object.
    /// </summary>
    public enum AnimatorConditionMode { If, IfNot, Greater, Less, Equals }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AnimatorCondition
    {
        public string parameter;
        public AnimatorConditionMode mode;
        public float threshold;
    }

    public class RuntimeAnimatorController : Object
    {
        public string defaultState;
        public List<AnimatorState> states = new List<AnimatorState>();
        public Dictionary<string, float> defaults = new Dictionary<string, float>();

        public RuntimeAnimatorController(string name) { this.name = name; }

        public AnimatorState State(string name, float length = 1f, bool loop = true)
        {
            var s = new AnimatorState { name = name, length = length, loop = loop };
            AnimatorState first = Find(name);
            if (first != null)
            {
                s.behaviours = first.behaviours;
                s.events = first.events;
            }
            states.Add(s);
            if (defaultState == null) { defaultState = name; }
            return s;
        }

        public RuntimeAnimatorController Default(string parameter, float value)
        {
            defaults[parameter] = value;
            return this;
        }

        internal AnimatorState Find(string name)
        {
            foreach (AnimatorState s in states)
            {
                if (s.name == name || "Base Layer." + s.name == name) { return s; }
            }
            return null;
        }
    }

    public class AnimatorState
    {
        public string name;
        public float length = 1f;
        public bool loop = true;
        public string[] from;
        public List<AnimatorCondition> conditions = new List<AnimatorCondition>();
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public List<AnimationEvent> events = new List<AnimationEvent>();

        public AnimatorState When(string parameter, AnimatorConditionMode mode, float threshold = 0)
        {
            conditions.Add(new AnimatorCondition { parameter = parameter, mode = mode, threshold = threshold });
            return this;
        }

        public AnimatorState From(params string[] states)
        {
            from = states;
            return this;
        }

        public AnimatorState Event(float time, string functionName)
        {
            events.Add(new AnimationEvent { time = time, functionName = functionName });
            return this;
        }

        public AnimatorState Behaviour(StateMachineBehaviour b)
        {
            behaviours.Add(b);
            return this;
        }
    }

    /// <summary>
    /// This struct carries no data in this stub, so behaviours always receive an empty value and
    /// layer 0. Unity's AnimatorStateInfo exposes the state's hash, length and normalized time.
    /// </summary>
    public struct AnimatorStateInfo
    {
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        RuntimeAnimatorController controller;
        Dictionary<string, float> values = new Dictionary<string, float>();
        HashSet<string> triggers = new HashSet<string>();
        AnimatorState current;
        float time;
        bool fresh;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return controller; }
            set
            {
                if (controller != value)
                {
                    controller = value;
                    current = null;
                }
            }
        }

        public void SetBool(string name, bool value) { values[name] = value ? 1f : 0f; }
        public bool GetBool(string name) { return Get(name) != 0f; }
        public void SetFloat(string name, float value) { values[name] = value; }
        public float GetFloat(string name) { return Get(name); }
        public void SetInteger(string name, int value) { values[name] = value; }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
            values[name] = 1f;
        }

        float Get(string name)
        {
            float v;
            return values.TryGetValue(name, out v) || (controller != null && controller.defaults.TryGetValue(name, out v)) ? v : 0f;
        }

        internal override void OnClonedFrom(Component source)
        {
            values = new Dictionary<string, float>();
            triggers = new HashSet<string>();
            current = null;
            time = 0f;
        }

        bool Holds(AnimatorCondition c)
        {
            float v = Get(c.parameter);
            switch (c.mode)
            {
                case AnimatorConditionMode.If: return v != 0f;
                case AnimatorConditionMode.IfNot: return v == 0f;
                case AnimatorConditionMode.Greater: return v > c.threshold;
                case AnimatorConditionMode.Less: return v < c.threshold;
                case AnimatorConditionMode.Equals: return (int)v == (int)c.threshold;
                default: return (int)v != (int)c.threshold;
            }
        }

        void Enter(AnimatorState s, float startTime)
        {
            AnimatorState old = current;
            if (old != null)
            {
                foreach (StateMachineBehaviour b in old.behaviours.ToArray()) { EngineSystems.Guard(this, () => b.OnStateExit(this, default(AnimatorStateInfo), 0), b.GetType().Name + ".OnStateExit"); }
            }
            current = s;
            time = startTime;
            fresh = true;
            foreach (StateMachineBehaviour b in s.behaviours.ToArray()) { EngineSystems.Guard(this, () => b.OnStateEnter(this, default(AnimatorStateInfo), 0), b.GetType().Name + ".OnStateEnter"); }
        }

        internal void Step(float dt)
        {
            RuntimeAnimatorController ctl = runtimeAnimatorController;
            if (current == null)
            {
                AnimatorState d = ctl.Find(ctl.defaultState);
                if (d == null) { return; }
                Enter(d, 0f);
            }
            foreach (AnimatorState s in ctl.states)
            {
                // Transitions here are instant and are read from the target state's conditions and
                // From list. In Unity, transitions belong to the source state and can blend over a
                // duration.
                if (s.name == current.name || s.conditions.Count == 0 || (s.from != null && System.Array.IndexOf(s.from, current.name) < 0)) { continue; }
                bool ok = true;
                foreach (AnimatorCondition c in s.conditions) { ok &= Holds(c); }
                if (!ok) { continue; }
                foreach (AnimatorCondition c in s.conditions)
                {
                    if (c.mode == AnimatorConditionMode.If && triggers.Contains(c.parameter)) { values[c.parameter] = 0f; }
                }
                Enter(ctl.Find(s.name), 0f);
                break;
            }
            AnimatorState st = current;
            float prev = time;
            bool inclusive = fresh;
            fresh = false;
            time += dt;
            foreach (StateMachineBehaviour b in st.behaviours.ToArray()) { EngineSystems.Guard(this, () => b.OnStateUpdate(this, default(AnimatorStateInfo), 0), b.GetType().Name + ".OnStateUpdate"); }
            if (current != st) { return; }
            bool ends = !st.loop && time >= st.length;
            var due = new List<KeyValuePair<float, string>>();
            foreach (AnimationEvent e in st.events)
            {
                if (!st.loop)
                {
                    if ((e.time > prev || (inclusive && e.time == prev)) && (ends || e.time <= time)) { due.Add(new KeyValuePair<float, string>(e.time, e.functionName)); }
                    continue;
                }
                if (st.length <= 0f) { continue; }
                float k = Mathf.Max(0f, Mathf.Floor((prev - e.time) / st.length));
                for (float at = e.time + k * st.length; at <= time; at += st.length)
                {
                    if (at > prev || (inclusive && at == prev)) { due.Add(new KeyValuePair<float, string>(at, e.functionName)); }
                }
            }
            foreach (var e in due.OrderBy(x => x.Key).ToList())
            {
                if (IsDestroyed || current != st) { return; }
                Fire(e.Value);
            }
            // A state that does not loop returns to the default state once its length has elapsed.
            // In Unity, such a state holds on its last frame unless a transition leads out of it.
            if (ends && current == st && !IsDestroyed)
            {
                AnimatorState n = ctl.Find(ctl.defaultState);
                if (n != null && n != st) { Enter(n, 0f); }
            }
        }

        void Fire(string function)
        {
            GameObject go = gameObject;
            if (EngineSystems.HasMethod(go, function)) { EngineSystems.Send(go, function, null); }
            else { EngineSystems.SendUp(go, function); }
        }
    }
}
