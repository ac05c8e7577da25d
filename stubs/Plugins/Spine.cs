// Stand-in for the Spine runtime (namespace Spine): skeletons of blank art whose named clips play over time.
using System;
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; private set; }
    }

    // A skeleton's data of blank art: every clip it is asked for lasts one second.
    public class SkeletonData
    {
        public Animation FindAnimation(string animationName)
        {
            return new Animation(animationName, 1f);
        }
    }

    public class AnimationStateData
    {
        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }

        public SkeletonData SkeletonData { get; private set; }
    }

    public class Skeleton
    {
        public Skeleton(SkeletonData data) { Data = data; }

        public SkeletonData Data { get; private set; }
    }

    // Plays one clip at a time; a clip added with AddAnimation starts when the current one reaches its end.
    public class AnimationState
    {
        readonly AnimationStateData data;
        readonly Queue<Tuple<Animation, bool>> queue = new Queue<Tuple<Animation, bool>>();

        public AnimationState(AnimationStateData data) { this.data = data; }

        public Animation Animation { get; private set; }

        // Seconds since the current clip started; it keeps counting past the clip's end.
        public float Time { get; private set; }

        public bool Loop { get; set; }

        public void Update(float delta)
        {
            Time += delta;
            if (queue.Count > 0 && (Animation == null || Time >= Animation.Duration))
            {
                var next = queue.Dequeue();
                Play(next.Item1, next.Item2);
            }
        }

        // Poses the skeleton; blank art has no bones to pose.
        public void Apply(Skeleton skeleton) { }

        public void ClearAnimation()
        {
            queue.Clear();
            Animation = null;
        }

        public void SetAnimation(string animationName, bool loop) { SetAnimation(data.SkeletonData.FindAnimation(animationName), loop); }

        public void SetAnimation(Animation animation, bool loop)
        {
            queue.Clear();
            Play(animation, loop);
        }

        public void AddAnimation(string animationName, bool loop)
        {
            Animation animation = data.SkeletonData.FindAnimation(animationName);
            if (Animation == null && queue.Count == 0) Play(animation, loop);
            else queue.Enqueue(Tuple.Create(animation, loop));
        }

        void Play(Animation animation, bool loop)
        {
            Animation = animation;
            Loop = loop;
            Time = 0;
        }
    }

    public class AtlasPage
    {
        public int width;
        public int height;
    }

    public interface TextureLoader
    {
        void Load(AtlasPage page, String path);
        void Unload(object texture);
    }
}
