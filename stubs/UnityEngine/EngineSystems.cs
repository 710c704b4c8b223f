// Stand-in for Unity's engine: the per-step work of the engine components (physics, animation, audio, particles, agents, UI fades, visibility).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.UI;

namespace UnityEngine
{
    internal static class EngineSystems
    {
        static HashSet<Renderer> visible = new HashSet<Renderer>();

        internal static void FixedStep(float dt) { Physics.Step(dt); }

        internal static void Frame(float dt)
        {
            foreach (Animator a in Live<Animator>())
            {
                if (a.enabled && a.runtimeAnimatorController != null && !a.IsDestroyed) { Guard(a, () => a.Step(dt * a.speed), "Update"); }
            }
            foreach (AudioSource s in Live<AudioSource>())
            {
                if (s.enabled) { s.Step(dt); }
            }
            foreach (ParticleSystem p in Live<ParticleSystem>())
            {
                if (!p.IsDestroyed && p.gameObject.activeInHierarchy) { p.Step(dt); }
            }
            foreach (NavMeshAgent n in Live<NavMeshAgent>())
            {
                if (n.enabled && !n.IsDestroyed) { n.Step(dt); }
            }
            foreach (Graphic g in Live<Graphic>())
            {
                if (g.enabled) { g.Step(dt); }
            }
        }

        internal static void Render()
        {
            // Only Camera.main is tested here, so a renderer seen only by some other camera never
            // counts as visible, unlike Unity, where any camera that renders it does.
            Camera cam = Camera.main;
            var now = new HashSet<Renderer>();
            if (cam != null)
            {
                Transform ct = cam.transform;
                foreach (Renderer r in Live<Renderer>())
                {
                    Vector3 d = r.transform.position - ct.position;
                    // A renderer counts as seen when its pivot is within farClipPlane of the
                    // camera and within fieldOfView degrees of the camera's forward axis, or sits
                    // on the camera itself. Unity instead tests the renderer's bounds against the
                    // camera frustum, where fieldOfView is the full vertical angle.
                    if (r.enabled && d.magnitude <= cam.farClipPlane && (d.sqrMagnitude < 1e-8f || Vector3.Angle(ct.forward, d) <= cam.fieldOfView)) { now.Add(r); }
                }
            }
            var shown = new List<Renderer>();
            foreach (Renderer r in now)
            {
                if (!visible.Contains(r)) { shown.Add(r); }
            }
            var hidden = new List<Renderer>();
            foreach (Renderer r in visible)
            {
                if (!now.Contains(r)) { hidden.Add(r); }
            }
            visible = now;
            foreach (Renderer r in hidden)
            {
                if (!r.IsDestroyed && r.gameObject.activeInHierarchy) { Send(r.gameObject, "OnBecameInvisible", null); }
            }
            foreach (Renderer r in shown)
            {
                if (!r.IsDestroyed) { Send(r.gameObject, "OnBecameVisible", null); }
            }
        }

        internal static void Reset()
        {
            Physics.Reset();
            visible.Clear();
        }

        static List<T> Live<T>() => new List<T>(EngineLoop.ActiveComponents<T>());

        internal static void Send(GameObject go, string message, object arg)
        {
            if (go is null || go.IsDestroyed) { return; }
            try { go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver); }
            catch (Exception e) { EngineLoop.Report(e, null, message); }
        }

        internal static void SendUp(GameObject go, string message)
        {
            try { go.SendMessageUpwards(message, null, SendMessageOptions.DontRequireReceiver); }
            catch (Exception e) { EngineLoop.Report(e, null, message); }
        }

        internal static void Guard(Component c, Action action, string what)
        {
            try { action(); }
            catch (Exception e) { EngineLoop.Report(e, c, what); }
        }

        internal static bool HasMethod(GameObject go, string name)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(flags))
                    {
                        if (m.Name == name) { return true; }
                    }
                }
            }
            return false;
        }
    }
}
