// Stand-in for Unity's built-in components (Animation, Animator, AudioSource, ParticleSystem, Renderer, SpriteRenderer, MeshRenderer) and script attributes: they hold state, draw and sound nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// These inspector attributes drop their arguments, while Unity's keep them in public fields
    /// such as header, tooltip, min and max.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public sealed class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;
    }

    public sealed class AnimationState
    {
        public string name { get; internal set; }
        public AnimationClip clip { get; internal set; }
        public bool enabled { get; set; }
        public float time { get; set; }
        public float length { get; set; } = 1f;   // settable here: clips have no data, so the host may give one a length
        public float speed { get; set; } = 1f;
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float normalizedTime { get => length > 0 ? time / length : 0f; set => time = value * length; }
        internal AnimationState Copy() => (AnimationState)MemberwiseClone();
    }

    // Any clip name plays for its length (1 s unless set), on scaled time, so isPlaying and this[name].time move on.
    public sealed class Animation : Behaviour, IEnumerable
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }

        /// <summary>
        /// Unity's indexer gives null for a name with no clip; here any name makes a new state.
        /// </summary>
        public AnimationState this[string name] => State(name);
        AnimationState State(string name)
        {
            name ??= "";
            if (!states.TryGetValue(name, out var s))
                states[name] = s = new AnimationState { name = name, wrapMode = wrapMode, length = clip != null && clip.name == name ? clip.length : 1f };
            return s;
        }
        public bool isPlaying => states.Values.Any(s => s.enabled);
        public bool IsPlaying(string name) => states.TryGetValue(name ?? "", out var s) && s.enabled;
        public bool Play() => Play(clip != null ? clip.name : states.Keys.FirstOrDefault() ?? "Default");
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            foreach (var s in states.Values) { s.enabled = false; s.weight = 0f; }
            var st = State(animation);
            st.enabled = true; st.time = 0f; st.weight = 1f;
            // Play returns true even for a name with no clip, where Unity returns false.
            return true;
        }
        /// <summary>
        /// CrossFade switches at once with no blending of weights, unlike Unity, which fades over
        /// fadeLength.
        /// </summary>
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation);
        public void Stop() { foreach (var s in states.Values) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { if (states.TryGetValue(name ?? "", out var s)) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (var s in states.Values) s.time = 0f; }
        public void Rewind(string name) { if (states.TryGetValue(name ?? "", out var s)) s.time = 0f; }
        public void Sample() { }
        public void AddClip(AnimationClip c, string newName) { var s = State(newName); s.clip = c; if (c != null) s.length = c.length; }
        public AnimationClip GetClip(string name) => states.TryGetValue(name ?? "", out var s) ? s.clip : null;
        public int GetClipCount() => states.Count;
        public IEnumerator GetEnumerator() => states.Values.ToList().GetEnumerator();

        internal override void EngineTick(float dt, float unscaledDt)
        {
            if (!enabledFlag) return;
            foreach (var s in states.Values)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                var wm = s.wrapMode;
                if (wm == WrapMode.Loop || wm == WrapMode.PingPong || wm == WrapMode.ClampForever) continue;
                if (s.time >= s.length) { s.enabled = false; s.time = 0f; }
            }
        }
        internal override void AfterClone(Dictionary<object, object> map) => states = states.ToDictionary(kv => kv.Key, kv => kv.Value.Copy());
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public bool applyRootMotion { get; set; }
        internal string playing;
        /// <summary>
        /// Any name is stored, and a trigger stays set until ResetTrigger or Rebind; Unity warns on
        /// a missing parameter, and a transition consumes the trigger.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && v is bool b && b;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void Play(string stateName) => playing = stateName;
        /// <summary>
        /// The layer and normalizedTime arguments are ignored; only the state name is kept, with no
        /// check that the state exists.
        /// </summary>
        public void Play(string stateName, int layer) => playing = stateName;
        public void Play(string stateName, int layer, float normalizedTime) => playing = stateName;
        public void Rebind() { parameters.Clear(); playing = null; }
        internal override void AfterClone(Dictionary<object, object> map) => parameters = new Dictionary<string, object>(parameters);
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying => playing;
        public void Play() { playing = clip != null; time = 0f; }
        public void Stop() { playing = false; time = 0f; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = clip != null; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        internal override void EngineTick(float dt, float unscaledDt)
        {
            if (!playing || clip == null) { playing = false; return; }
            time += unscaledDt * Math.Abs(pitch);
            if (time >= clip.length) { if (loop) time = clip.length > 0 ? time % clip.length : 0f; else { playing = false; time = 0f; } }
        }
    }

    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public float rotation { get; set; }
            public Color32 startColor { get; set; }
        }

        /// <summary>
        /// Holds only a constant; Unity's MinMaxCurve also has curve and two-constant modes.
        /// </summary>
        public struct MinMaxCurve
        {
            public float constant { get; set; }
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }
            public MinMaxGradient(Color color) { this.color = color; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float duration { get => ps.durationValue; set => ps.durationValue = value; }
            public bool loop { get => ps.loop; set => ps.loop = value; }
            public MinMaxCurve startLifetime { get => ps.startLifetime; set => ps.startLifetime = value.constant; }
            public MinMaxCurve startSpeed { get => ps.startSpeed; set => ps.startSpeed = value.constant; }
            public MinMaxCurve startSize { get => ps.startSize; set => ps.startSize = value.constant; }
            public MinMaxGradient startColor { get => ps.startColor; set => ps.startColor = value.color; }
            public ParticleSystemSimulationSpace simulationSpace { get => ps.space; set => ps.space = value; }
            public Transform customSimulationSpace { get => ps.customSpace; set => ps.customSpace = value; }
            public bool playOnAwake { get => ps.playOnAwake; set => ps.playOnAwake = value; }
        }

        List<Particle> particles = new List<Particle>();
        internal float durationValue = 5f, elapsed;
        internal ParticleSystemSimulationSpace space;
        internal Transform customSpace;
        bool playing, paused;

        public float duration => durationValue;
        public bool loop { get; set; } = true;
        public bool playOnAwake { get; set; } = true;
        public float startLifetime { get; set; } = 5f;
        public float startSpeed { get; set; } = 5f;
        public float startSize { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public float time => elapsed;
        public MainModule main => new MainModule(this);
        public int particleCount => particles.Count;
        public bool isPlaying => playing && !paused;
        public bool isPaused => paused;
        public bool isStopped => !playing && particles.Count == 0;
        public bool isEmitting => playing && !paused;

        public void Play() { playing = true; paused = false; elapsed = 0f; }
        /// <summary>
        /// withChildren is ignored, so child systems are not played or stopped as they are in
        /// Unity.
        /// </summary>
        public void Play(bool withChildren) => Play();
        public void Stop() { playing = false; }
        public void Stop(bool withChildren) => Stop();
        public void Pause() { paused = true; }
        public void Clear() { particles.Clear(); }
        /// <summary>
        /// Particles come only from Emit, at the origin with zero velocity; Unity also emits on its
        /// own while playing and gives particles startSpeed.
        /// </summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
                particles.Add(new Particle { remainingLifetime = startLifetime, startLifetime = startLifetime, startSize = startSize, startColor = startColor });
        }
        public int GetParticles(Particle[] output)
        {
            int n = Math.Min(output?.Length ?? 0, particles.Count);
            for (int i = 0; i < n; i++) output[i] = particles[i];
            return n;
        }
        public void SetParticles(Particle[] input, int size)
        {
            particles = input.Take(Math.Min(size, input.Length)).Where(p => p.remainingLifetime > 0f).ToList();
        }
        internal override void EngineTick(float dt, float unscaledDt)
        {
            if (paused) return;
            for (int i = particles.Count - 1; i >= 0; i--)
            {
                var p = particles[i];
                p.remainingLifetime -= dt;
                p.position += p.velocity * dt;
                if (p.remainingLifetime <= 0f) particles.RemoveAt(i); else particles[i] = p;
            }
            // elapsed keeps growing past duration while looping, whereas Unity's time goes back to
            // zero each cycle.
            if (playing) { elapsed += dt; if (!loop && elapsed >= durationValue) playing = false; }
        }
        internal override void AfterClone(Dictionary<object, object> map)
        {
            particles = new List<Particle>(particles);
            if (customSpace != null && map.TryGetValue(customSpace, out var t)) customSpace = (Transform)t;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        /// <summary>
        /// sortingLayerID and sortingLayerName are separate here; Unity keeps them in step.
        /// </summary>
        public int sortingLayerID { get; set; }
        public int sortingOrder { get; set; }
        /// <summary>
        /// Unity's isVisible asks whether any camera renders the object; with no cameras, this uses
        /// enabled and an active object instead.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }
}
