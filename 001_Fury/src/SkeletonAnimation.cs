/*
 * Drives a Spine skeleton from an AnimationState built in Initialize, which must run before
 * UpdateSkeleton. When useAnimationName is set, each update first matches the state to the
 * animationName and loop fields. It then advances the state by scaled frame time, applies the pose
 * to the skeleton and lastly runs the base update.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class SkeletonAnimation : SkeletonComponent
{
    public bool useAnimationName = false;
    public string animationName;
    public bool loop;
    public Spine.AnimationState state;

    public override void Initialize()
    {
        base.Initialize();
        state = new Spine.AnimationState(skeletonDataAsset.GetAnimationStateData());
    }

    public override void UpdateSkeleton()
    {
        if (useAnimationName)
        {
            // An empty name clears any current animation.
            if (animationName == null || animationName.Length == 0)
            {
                // This means just do nothing (render what's in skeleton's setup(staring) pose).
                if (state.Animation != null)
                    state.ClearAnimation();
            }
            else if (state.Animation == null || animationName != state.Animation.Name)
            {
                Spine.Animation anim = skeleton.Data.FindAnimation(animationName);
                // A name not found in the skeleton data leaves the current animation running.
                if (anim != null)
                    state.SetAnimation(anim, loop);
            }

            // The loop flag is applied every frame, so changing it takes effect without a restart.
            state.Loop = loop;
        }

        state.Update(Time.deltaTime * timeScale);
        state.Apply(skeleton);

        base.UpdateSkeleton();
    }
}
