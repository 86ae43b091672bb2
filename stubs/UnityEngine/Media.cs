// Stand-in for the Unity engine: audio, animation and particle components as plain state holders.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
        public AudioClip() { }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float volume = 1f;
        public float pitch = 1f;
        bool playing, paused;
        double startedAt;
        float offset;

        double Elapsed => paused ? offset : offset + (Time.timeD - startedAt) * pitch;

        /// <summary>Playing until Stop, or until the clip's length has passed when not looping.</summary>
        public bool isPlaying => playing && !paused && (loop || clip == null || Elapsed < clip.length);

        public float time
        {
            get
            {
                if (!playing) return 0f;
                double e = Elapsed;
                if (clip != null && clip.length > 0) e = loop ? e % clip.length : Math.Min(e, clip.length);
                return (float)e;
            }
            set { offset = value; startedAt = Time.timeD; }
        }

        public void Play() { playing = true; paused = false; offset = 0; startedAt = Time.timeD; }
        public void Play(ulong delay) => Play();
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { playing = false; paused = false; offset = 0; }
        public void Pause() { if (playing && !paused) { offset = (float)Elapsed; paused = true; } }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class AnimationClip : Object
    {
        public float length = 1f;
        public WrapMode wrapMode;
    }

    /// <summary>Time advances by speed × deltaTime each frame, clamped to 0..length.</summary>
    public class AnimationState
    {
        public string name = "";
        public float time;
        public float speed = 1f;
        public float length = 1f;
        public float weight = 1f;
        public bool enabled = true;
        public WrapMode wrapMode;
        public AnimationClip clip;
        public float normalizedTime { get => length > 0 ? time / length : 0; set => time = value * length; }
        public static implicit operator bool(AnimationState s) => s != null;

        internal AnimationState Copy() => (AnimationState)MemberwiseClone();
    }

    public class Animation : Behaviour, IEnumerable
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        string playing;

        /// <summary>The named state; created on first use (length 1), so a host need not declare clips.</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (name == null) return null;
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState { name = name };
                return s;
            }
        }

        public void AddClip(AnimationClip c, string newName)
        {
            var s = this[newName];
            s.clip = c;
            if (c != null) s.length = c.length;
        }
        public bool Play() => Play(clip != null ? clip.name : null);
        public bool Play(string animation)
        {
            if (animation == null) return false;
            var s = this[animation];
            s.enabled = true;
            playing = animation;
            return true;
        }
        public void Stop() { playing = null; foreach (var s in states.Values) s.time = 0; }
        public void Stop(string name) { if (states.TryGetValue(name, out var s)) s.time = 0; if (playing == name) playing = null; }
        public bool IsPlaying(string name) => playing == name;
        public bool isPlaying => playing != null;
        public void CrossFade(string animation) => Play(animation);
        public void Sample() { }
        public IEnumerator GetEnumerator() => new List<AnimationState>(states.Values).GetEnumerator();

        internal override void AfterClone()
        {
            var copy = new Dictionary<string, AnimationState>();
            foreach (var kv in states) copy[kv.Key] = kv.Value.Copy();
            states = copy;
        }

        internal static void TickAll(float dt)
        {
            if (dt <= 0) return;
            foreach (var a in Engine.Animations.ToArray())
            {
                if (a.destroyed || !a.enabled || a.go == null || !a.go.activeInHierarchy || !a.go.InScene) continue;
                foreach (var s in a.states.Values)
                {
                    if (!s.enabled || s.speed == 0) continue;
                    s.time = Mathf.Clamp(s.time + s.speed * dt, 0f, s.length);
                }
            }
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit = true;
        public bool enabled = true;
        public float minSize = 0.1f, maxSize = 0.1f, minEnergy = 3f, maxEnergy = 3f, minEmission = 50f, maxEmission = 50f;
        public int particleCount => 0;
        public void Emit() { }
        public void Emit(int count) { }
        public void ClearParticles() { }
    }
}
