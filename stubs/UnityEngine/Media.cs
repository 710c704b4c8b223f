// Stand-in for Unity's engine: audio, particles, renderers, materials, sprites, camera and canvas group.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length = 1f)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float pitch = 1f;
        public float time;
        bool playing;
        List<float> shots = new List<float>();

        public bool isPlaying => playing || shots.Count > 0;

        public void Play()
        {
            if (!Usable()) { return; }
            time = 0f;
            playing = clip != null;
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
            shots.Clear();
        }

        bool Usable()
        {
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); }
            return isActiveAndEnabled;
        }

        /// <summary>
        /// The volumeScale argument is ignored in this stub, unlike Unity, which scales the
        /// one-shot's volume by it. Here a shot only keeps isPlaying true for the clip's length,
        /// which Step counts down at the pitch rate.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null && Usable())
            {
                shots.Add(clip.length);
            }
        }

        internal override void OnClonedFrom(Component source)
        {
            shots = new List<float>();
            playing = false;
            time = 0f;
        }

        internal void Step(float dt)
        {
            dt *= Mathf.Abs(pitch);
            for (int i = shots.Count - 1; i >= 0; i--)
            {
                shots[i] -= dt;
                if (shots[i] <= 0f) { shots.RemoveAt(i); }
            }
            if (!playing) { return; }
            if (clip == null)
            {
                Stop();
                return;
            }
            time += dt;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0f) { time %= clip.length; }
                else
                {
                    playing = false;
                    time = 0f;
                }
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float duration = 1f;
        public float collisionRange = 100f;
        public float time;
        bool playing;

        public bool isPlaying => playing;

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                if (!p.playing) { p.time = 0f; }
                p.playing = true;
            }
        }

        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Family(withChildren))
            {
                p.playing = false;
                p.time = 0f;
            }
        }

        IEnumerable<ParticleSystem> Family(bool withChildren) => withChildren ? (IEnumerable<ParticleSystem>)GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        internal override void OnClonedFrom(Component source)
        {
            playing = false;
            time = 0f;
        }

        internal void Step(float dt)
        {
            if (!isPlaying) { return; }
            time += dt;
            if (time >= duration)
            {
                if (!loop)
                {
                    Stop(false);
                    return;
                }
                time = duration > 0f ? time % duration : 0f;
            }
            RaycastHit hit;
            Transform me = transform;
            // Collisions come from one ray cast along the transform's forward axis, up to
            // collisionRange, that skips this object's own colliders; OnParticleCollision then
            // goes to this object. Unity instead tests each particle through the collision module.
            if (Physics.Cast(me.position, me.forward, out hit, collisionRange, Physics.DefaultRaycastLayers, c => c.gameObject == gameObject)) { EngineSystems.Send(gameObject, "OnParticleCollision", hit.collider.gameObject); }
        }
    }

    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Renderer : Component
    {
        bool on = true;
        Material[] mats = new Material[1];
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);

        /// <summary>
        /// enabled has no setter in this stub, unlike Unity's Renderer.enabled, which can be set.
        /// </summary>
        public bool enabled { get { return on; } }
        public Bounds bounds => Bounds.FromLocalBox(transform, localBounds.center, localBounds.size);

        public Material[] materials { get { return (Material[])mats.Clone(); } set { mats = value == null ? new Material[0] : (Material[])value.Clone(); } }

        internal override void OnClonedFrom(Component source)
        {
            mats = (Material[])mats.Clone();
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float farClipPlane = 1000f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in EngineLoop.ActiveComponents<Camera>())
                {
                    if (c.enabled && !c.IsDestroyed && c.CompareTag("MainCamera")) { return c; }
                }
                return null;
            }
        }
    }

    public class CanvasGroup : Component
    {
        float a = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;

        public float alpha { get { return a; } set { a = Mathf.Clamp01(value); } }
    }
}
