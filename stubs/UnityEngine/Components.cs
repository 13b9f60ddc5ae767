// Stand-in for Unity's built-in components: rendering, audio, particles, colliders, rigidbodies,
// the Animator with clips and animation events, the legacy Animation, and assets (materials,
// textures, sprites, clips). They keep their state; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    /// <summary>
    /// Width and height are dropped; Unity's Texture2D keeps them and allocates the pixels.
    /// </summary>
    public class Texture2D : Texture { public Texture2D(int width, int height) { } }

    /// <summary>Art is absent: a sprite is a blank placeholder named after what it shows.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public void SetTexture(string property, Texture texture) { properties[property] = texture; }
        public Texture GetTexture(string property) { object v; return properties.TryGetValue(property, out v) ? v as Texture : null; }
        public void SetColor(string property, Color value) { properties[property] = value; }
        public Color GetColor(string property) { object v; return properties.TryGetValue(property, out v) && v is Color ? (Color)v : Color.white; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial = new Material();
        /// <summary>
        /// Returns the shared material itself, while Unity's material getter gives the renderer its
        /// own copy on first use, so here a change reaches every renderer sharing that material.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public void SetPosition(int index, Vector3 position) { }
        public void SetColors(Color start, Color end) { }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop;
        public void Play() { }
        public void Stop() { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, freezeRotation;
    }

    // Colliders are axis-aligned volumes in world space.
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        protected Vector3 Scaled(Vector3 v) { Vector3 s = transform.lossyScale; return new Vector3(Mathf.Abs(v.x * s.x), Mathf.Abs(v.y * s.y), Mathf.Abs(v.z * s.z)); }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) {
            float d;
            hit = new RaycastHit();
            // Tests the ray against the bounds box, so a sphere or capsule is also hit at its box
            // corners, unlike Unity, which tests the real shape.
            if (!bounds.IntersectRay(ray, out d) || d > maxDistance) return false;
            hit = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d) };
            return true;
        }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center, size = Vector3.one;
        /// <summary>
        /// Rotation is ignored: the box is scaled but stays axis-aligned, while Unity's bounds
        /// enclose the rotated box.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Scaled(size)); } }
    }
    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        /// <summary>
        /// Each axis scales separately, while Unity scales the radius by the largest axis of the
        /// scale.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Scaled(Vector3.one * radius * 2f)); } }
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f, height = 2f;
        public int direction = 1;
        public override Bounds bounds {
            get {
                Vector3 size = Vector3.one * radius * 2f;
                size[direction] = Mathf.Max(height, radius * 2f);
                return new Bounds(transform.TransformPoint(center), Scaled(size));
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    // The Animator: parameters, and clips the host binds to a trigger, a bool or both, whose events call
    // SendMessage on the animator's object at their time, as Unity's animation events do.
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public int intParameter;
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public string trigger, boolParameter;
        public AnimationEvent[] events = new AnimationEvent[0];
        public StateMachineBehaviour[] behaviours = new StateMachineBehaviour[0];
    }

    public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips; }

    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        public Dictionary<string, object> parameters = new Dictionary<string, object>();
        public List<AnimationClip> clips = new List<AnimationClip>();
        public float speed = 1f;
        public Vector3 rootPosition { get { return transform.position; } }
        /// <summary>
        /// Builds a new controller from clips on each read, unlike Unity, which returns the
        /// assigned asset.
        /// </summary>
        public RuntimeAnimatorController runtimeAnimatorController { get { return new RuntimeAnimatorController { animationClips = clips.ToArray() }; } }
        AnimationClip current;
        float clipTime;

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void SetTrigger(string name) { parameters["trigger:" + name] = true; }
        public void ResetTrigger(string name) { parameters.Remove("trigger:" + name); }

        void Enter(AnimationClip c) {
            Exit();
            current = c;
            clipTime = 0f;
            foreach (StateMachineBehaviour b in c.behaviours) b.OnStateEnter(this, new AnimatorStateInfo(), 0);
            Fire(-1f, 0f);
        }
        void Exit() {
            if (current == null) return;
            AnimationClip c = current;
            current = null;
            foreach (StateMachineBehaviour b in c.behaviours) b.OnStateExit(this, new AnimatorStateInfo(), 0);
        }
        void Fire(float from, float to) {
            AnimationClip c = current;
            foreach (AnimationEvent e in c.events)
                if (e.time > from && e.time <= to && current == c && !destroyed)
                    gameObject.SendMessage(e.functionName, e.intParameter, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Advances the playing clip. A set trigger starts the first clip bound to it whose bool (if
        /// it has one) holds; a bool alone starts its clip when no trigger's clip plays, and that
        /// clip loops while the bool holds.
        /// </summary>
        internal void Tick(float dt) {
            foreach (AnimationClip c in clips) {
                bool start = c.trigger != null ? parameters.ContainsKey("trigger:" + c.trigger) && (c.boolParameter == null || GetBool(c.boolParameter))
                    : c.boolParameter != null && GetBool(c.boolParameter) && current != c && (current == null || current.trigger == null);
                if (start) { parameters.Remove("trigger:" + c.trigger); Enter(c); break; }
            }
            if (current == null) return;
            float from = clipTime;
            clipTime += dt * speed;
            Fire(from, clipTime);
            if (current == null || clipTime < current.length) return;
            if (current.trigger == null && current.boolParameter != null && GetBool(current.boolParameter)) { clipTime = 0f; Fire(-1f, 0f); return; }
            Exit();
        }
    }

    /// <summary>The legacy Animation: named clips with a length; Play runs one for its length.</summary>
    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public List<AnimationClip> clips = new List<AnimationClip>();
        float endsAt = -1f;
        public bool isPlaying { get { return endsAt >= 0f && Time.time < endsAt; } }
        public AnimationClip GetClip(string name) { return clips.FirstOrDefault(c => c.name == name); }
        /// <summary>
        /// Renames the clip itself to the given name; Unity leaves the clip's name and only names
        /// its state.
        /// </summary>
        public void AddClip(AnimationClip c, string name) { c.name = name; clips.Add(c); }
        public bool Play() { if (clip == null) return false; endsAt = Time.time + clip.length; return true; }
    }
}
