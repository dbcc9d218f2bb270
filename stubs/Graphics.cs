// Stand-in of what Unity shows and sounds (UnityEngine, UnityEngine.Audio): nothing is drawn or
// heard; each keeps its state so that a run can be read.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Material(string name) { this.name = name; }
        public Material(Material source) : this(source.name)
        {
            foreach (var kv in source.colors) colors[kv.Key] = kv.Value;
            foreach (var kv in source.floats) floats[kv.Key] = kv.Value;
        }
        public void SetColor(string property, Color value) => colors[property] = value;
        public Color GetColor(string property) => colors.TryGetValue(property, out Color c) ? c : Color.clear;
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.TryGetValue(property, out float f) ? f : 0f;
    }

    public class Renderer : Component
    {
        Material own;
        public bool enabled = true;
        public Material sharedMaterial;
        /// <summary>The renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get { if (own == null && sharedMaterial != null) own = new Material(sharedMaterial); return own; }
            set { own = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer { }

    public class CanvasRenderer : Component
    {
        public bool cull;
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played.</summary>
        public string playedState { get; private set; }
        /// <summary>
        /// Only records the state name and ignores the layer and normalizedTime, unlike Unity,
        /// which starts that state on the animator.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => playedState = stateName;
    }

    public class ParticleSystem : Component
    {
        internal bool colorOverLifetimeEnabled;
        internal MinMaxGradient colorOverLifetimeColor;
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        /// <summary>Writes through to its particle system, as Unity's module structs do.</summary>
        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem system;
            internal ColorOverLifetimeModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get => system.colorOverLifetimeEnabled; set => system.colorOverLifetimeEnabled = value; }
            public MinMaxGradient color { get => system.colorOverLifetimeColor; set => system.colorOverLifetimeColor = value; }
        }

        public struct MinMaxGradient
        {
            public Gradient gradient;
            public static implicit operator MinMaxGradient(Gradient g) => new MinMaxGradient { gradient = g };
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }
        /// <summary>A blank clip of a name and a length.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        static readonly List<AudioSource> playing = new List<AudioSource>();
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>Runs with the frames' real time while playing; at the clip's end it stops and reads 0 again.</summary>
        public float time;

        public void Play()
        {
            time = 0;
            isPlaying = clip != null;
            if (isPlaying && !playing.Contains(this)) playing.Add(this);
        }

        public void Stop() { isPlaying = false; time = 0; }
        /// <summary>
        /// PlayOneShot and PlayClipAtPoint do nothing here, so no clip is played and isPlaying and
        /// time stay as they are, unlike Unity, which plays the clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { }
        public static void PlayClipAtPoint(AudioClip oneShot, Vector3 position, float volume = 1f) { }

        internal static void Advance(float realDelta)
        {
            foreach (AudioSource s in playing.ToArray())
            {
                if (s.destroyed || !s.isPlaying || s.clip == null) { playing.Remove(s); continue; }
                s.time += realDelta;
                if (s.time < s.clip.length) continue;
                if (s.loop) s.time %= Math.Max(s.clip.length, 1e-3f);
                else { s.time = 0; s.isPlaying = false; playing.Remove(s); }
            }
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        /// <summary>
        /// Every name is accepted and stored with a result of true, unlike Unity, which returns
        /// false for a parameter the mixer does not expose.
        /// </summary>
        public bool SetFloat(string name, float value) { parameters[name] = value; return true; }
        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
