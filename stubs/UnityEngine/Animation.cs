// Stands in for Unity's legacy Animation component and its clips and states: it keeps its clips and records which one plays; nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode { Loop = 2, ClampForever = 8 }

    public enum QueueMode { }

    public sealed class AnimationClip : Object { }

    public sealed class AnimationState
    {
        public WrapMode wrapMode { get; set; }
    }

    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        // The clip playing, or queued last.
        internal string playing;

        // null when no clip has that name.
        public AnimationState this[string name] { get { return states.TryGetValue(name, out var state) ? state : null; } }

        public void CrossFade(string animation, float fadeLength) { if (states.ContainsKey(animation)) playing = animation; }

        public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue)
        {
            CrossFade(animation, fadeLength);
            return this[animation];
        }

        public bool IsPlaying(string name) { return playing == name; }

        public AnimationClip GetClip(string name) { return clips.TryGetValue(name, out var clip) ? clip : null; }

        public void AddClip(AnimationClip clip, string newName)
        {
            clips[newName] = clip;
            if (!states.ContainsKey(newName)) states[newName] = new AnimationState();
        }
    }
}
