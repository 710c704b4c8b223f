// Stand-in for Unity's engine: Object (null semantics, Destroy, Instantiate with deep copy and reference remapping, Find).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Object
    {
        static int lastId;
        int id = ++lastId;
        string objName = "";
        internal bool IsDestroyed, dying;

        public virtual string name { get { return objName; } set { objName = value; } }
        public int GetInstanceID() => id;

        public override string ToString() => IsDestroyed ? "null" : name + " (" + GetType().FullName + ")";
        public override int GetHashCode() => id;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsDestroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.IsDestroyed, bn = b is null || b.IsDestroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o is not null && !o.IsDestroyed;

        internal MissingReferenceException Missing() => new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");

        public static void Destroy(Object obj, float t = 0f) { if (obj is not null) EngineLoop.ScheduleDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.go;
            if (g == null) return;
            if (g.tr.parentT != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            g.keep = true;
        }

        public static T FindObjectOfType<T>() { foreach (T c in EngineLoop.ActiveComponents<T>()) return c; return default; }
        public static T[] FindObjectsOfType<T>() => new List<T>(EngineLoop.ActiveComponents<T>()).ToArray();

        public static Object Instantiate(Object original) => Clone(original, null, false, default, default, true);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, true, position, rotation, true);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, default, default, false);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, true, position, rotation, true);

        static Object Clone(Object original, Transform parent, bool hasPose, Vector3 pos, Quaternion rot, bool worldSpace)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original.IsDestroyed) throw original.Missing();
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                // Objects that are neither GameObject nor Component are copied field by field, so
                // arrays, lists and other reference fields stay shared with the original. Unity's
                // Instantiate duplicates the object's serialized data instead.
                Object copy = (Object)original.MemberwiseClone();
                copy.id = ++lastId;
                copy.objName = original.objName + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var made = new List<GameObject>();
            var pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(src, map, made, pairs);
            foreach ((Component a, Component b) in pairs) CopyFields(a, b, map);
            root.objName = src.objName + "(Clone)";
            Transform rt = root.tr;
            if (parent != null) rt.SetParentRaw(parent);
            if (hasPose) { rt.position = pos; rt.rotation = rot; }
            else if (parent == null || worldSpace) { rt.position = src.tr.position; rt.rotation = src.tr.rotation; }
            foreach ((Component a, Component b) in pairs)
            {
                if (b is MonoBehaviour) continue;
                try { b.OnClonedFrom(a); }
                catch (Exception e) { EngineLoop.Report(e, b, "OnClonedFrom"); }
            }
            EngineLoop.ActivateNew(made);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<GameObject> made, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.objName, src.tr is RectTransform);
            made.Add(g);
            g.tag = src.tag;
            g.layer = src.layer;
            g.active = src.active;
            map[src] = g;
            map[src.tr] = g.tr;
            g.tr.CopyLocal(src.tr);
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.IsDestroyed) continue;
                Component n = (Component)Create(c.GetType());
                g.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in src.tr.children)
            {
                GameObject cg = CopyTree(child.go, map, made, pairs);
                cg.tr.SetParentRaw(g.tr);
            }
            return g;
        }

        internal static object Create(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            bool script = src is MonoBehaviour;
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (script && !Serialized(f)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
            }
            if (src is Behaviour b) ((Behaviour)dst).on = b.on;
        }

        static bool Serialized(FieldInfo f)
        {
            if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), true)) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), true)) return false;
            Type t = f.FieldType;
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            // A delegate field marked SerializeField counts as serialized here and is copied. It
            // is rebound to the clone when its target lies in the copied tree. Unity's serializer
            // does not serialize delegate fields.
            return t.IsValueType || t == typeof(string) || (typeof(Delegate).IsAssignableFrom(t) && f.IsDefined(typeof(SerializeField), true)) || typeof(Object).IsAssignableFrom(t) || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object m) ? m : o;
                case Delegate d when d.Target is Object target && map.TryGetValue(target, out Object mt): return Delegate.CreateDelegate(d.GetType(), mt, d.Method);
                case string _: return v;
                case Array a when a.Rank == 1:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                    return na;
            }
            Type t = v.GetType();
            if (t.IsValueType || depth > 10) return v;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || typeof(Delegate).IsAssignableFrom(t)) return v;
            object n = Create(t);
            for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
            {
                foreach (FieldInfo f in bt.GetFields(Fields))
                {
                    if (Serialized(f)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
                }
            }
            return n;
        }
    }
}
