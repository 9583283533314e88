// Stand-in for Unity's Animator with animation clips and events, audio, Camera, legacy Input, Cursor,
// Texture2D and particle collisions. Animator.AddClip, Input.PressKey, Input.HoldAxis,
// Input.mousePosition's setter, Cursor.currentTexture, Cursor.currentHotspot and
// ParticleSystem.CollideWith are stand-in only, for the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>The last trigger or cross-fade names the current state, whose normalizedTime grows by one a second.
    /// A state plays the one-second clip of its name, if it was given one, and sends that clip's events.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        string state = "";
        float stateTime;

        /// <summary>Stand-in only, for the host: the state named as the clip plays it.</summary>
        public void AddClip(AnimationClip clip) => clips[clip.name] = clip;

        public void SetTrigger(string name) { state = name; stateTime = 0; }
        public void CrossFade(string stateName, float normalizedTransitionDuration) => SetTrigger(stateName);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, stateTime);
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            new[] { new AnimatorClipInfo { clip = new AnimationClip { name = state } } };

        /// <summary>Each event whose time the state's time passes in this frame goes by name to every script on the object.</summary>
        internal override void Tick()
        {
            float before = stateTime;
            stateTime += Time.deltaTime;
            if (clips.TryGetValue(state, out AnimationClip clip))
                foreach (var e in clip.events.Where(e => e.time >= before && e.time < stateTime))
                    if (!gameObject.Message(e.functionName, null))
                        Debug.LogError($"AnimationEvent '{e.functionName}' has no receiver!");
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        public float normalizedTime { get; }
        internal AnimatorStateInfo(string name, float time) { this.name = name; normalizedTime = time; }
        public bool IsTag(string tag) => name == tag;
        public bool IsName(string name) => this.name == name;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        public AnimationEvent[] events => eventList.ToArray();
        public void AddEvent(AnimationEvent evt) => eventList.Add(evt);
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    public class AudioClip : Object { }

    /// <summary>There is no sound device here: playing only marks the source as playing.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1) { }
    }

    public class AudioListener : Behaviour
    {
        public static bool pause;
    }

    /// <summary>A perspective camera on a 1920 x 1080 screen.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public int pixelWidth => 1920;
        public int pixelHeight => 1080;

        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float h = (float)Math.Tan(fieldOfView * Math.PI / 360);
            var local = new Vector3((pos.x / pixelWidth * 2 - 1) * h * pixelWidth / pixelHeight, (pos.y / pixelHeight * 2 - 1) * h, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public enum KeyCode { None = 0, Joystick1Button0 = 350, Joystick1Button2 = 352, Joystick1Button8 = 358 }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);

        /// <summary>Stand-in only: the key is down for the next frame.</summary>
        public static void PressKey(KeyCode key) => pressed.Add(key);
        /// <summary>Stand-in only: the axis keeps this value until held again.</summary>
        public static void HoldAxis(string axisName, float value) => axes[axisName] = value;

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
            InputSystem.InputAction.BeginFrame();
        }

        internal static void EndFrame()
        {
            down.Clear();
            InputSystem.InputAction.EndFrame();
        }

        internal static void Clear()
        {
            pressed.Clear(); down.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
            InputSystem.InputAction.Clear();
        }
    }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static Texture2D currentTexture { get; private set; }
        public static Vector2 currentHotspot { get; private set; }
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            currentTexture = texture;
            currentHotspot = hotspot;
        }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class ParticleSystem : Component
    {
        readonly List<ParticleCollisionEvent> collisions = new List<ParticleCollisionEvent>();
        public bool isPlaying { get; private set; } = true;
        public void Stop() => isPlaying = false;

        /// <summary>Stand-in only: the particles hit the colliders of <paramref name="other"/>; both objects get OnParticleCollision.</summary>
        public void CollideWith(GameObject other)
        {
            collisions.RemoveAll(e => e.colliderComponent.gameObject == other);
            foreach (var c in other.components.OfType<Collider>().Where(c => c.enabled))
                collisions.Add(new ParticleCollisionEvent { colliderComponent = c, intersection = c.bounds.center });
            gameObject.Message("OnParticleCollision", other);
            other.Message("OnParticleCollision", gameObject);
        }

        internal int GetCollisionEvents(GameObject other, List<ParticleCollisionEvent> events)
        {
            events.Clear();
            events.AddRange(collisions.Where(e => e.colliderComponent.gameObject == other));
            return events.Count;
        }
    }

    public struct ParticleCollisionEvent
    {
        public Component colliderComponent { get; internal set; }
        public Vector3 intersection { get; internal set; }
    }

    public static class ParticlePhysicsExtensions
    {
        public static int GetCollisionEvents(this ParticleSystem ps, GameObject go, List<ParticleCollisionEvent> collisionEvents) =>
            ps.GetCollisionEvents(go, collisionEvents);
    }
}
