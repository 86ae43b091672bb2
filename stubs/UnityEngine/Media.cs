// Stand-in for the Unity engine: audio, animation and particle components as plain state holders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length = 1f;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1f;
        bool playing;
        double startedAt;
        float offset;

        double Elapsed => offset + (Time.timeD - startedAt) * pitch;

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

        /// <summary>
        /// Play makes no sound in this stub, unlike Unity, which plays the clip; it only records
        /// the start time from which time is worked out.
        /// </summary>
        public void Play() { playing = true; offset = 0; startedAt = Time.timeD; }
        public void Stop() { playing = false; offset = 0; }
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class AnimationClip : Object
    {
        public float length = 1f;
    }

    /// <summary>Time advances by speed × deltaTime each frame, clamped to 0..length.</summary>
    public class AnimationState
    {
        public float time;
        public float speed = 1f;
        public float length = 1f;
        public bool enabled = true;
        public static implicit operator bool(AnimationState s) => s != null;

        internal AnimationState Copy() => (AnimationState)MemberwiseClone();
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        public AnimationClip clip;

        /// <summary>The named state; created on first use (length 1), so a host need not declare clips.</summary>
        public AnimationState this[string name]
        {
            get
            {
                if (name == null) return null;
                // A name with no state gives a new state here, unlike Unity, which gives null for
                // a name with no clip.
                if (!states.TryGetValue(name, out var s)) states[name] = s = new AnimationState();
                return s;
            }
        }

        public void AddClip(AnimationClip c, string newName)
        {
            var s = this[newName];
            if (c != null) s.length = c.length;
        }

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
    }
}
