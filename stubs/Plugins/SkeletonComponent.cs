// Stand-in for the Spine runtime's engine glue: SkeletonDataAsset, AtlasAsset and SkeletonComponent.
using UnityEngine;

// Skeleton data of blank art.
public class SkeletonDataAsset : ScriptableObject
{
    Spine.SkeletonData skeletonData;
    Spine.AnimationStateData stateData;

    public Spine.SkeletonData GetSkeletonData()
    {
        return skeletonData ?? (skeletonData = new Spine.SkeletonData());
    }

    public Spine.AnimationStateData GetAnimationStateData()
    {
        return stateData ?? (stateData = new Spine.AnimationStateData(GetSkeletonData()));
    }
}

public class AtlasAsset : ScriptableObject
{
}

// Holds the skeleton of skeletonDataAsset: Initialize builds it on Awake when the asset is set (or
// on the first frame that lacks it), and every frame calls UpdateSkeleton.
public class SkeletonComponent : MonoBehaviour
{
    public SkeletonDataAsset skeletonDataAsset;
    public Spine.Skeleton skeleton;
    public float timeScale = 1;

    public virtual void Clear() { skeleton = null; }

    public virtual void Initialize() { skeleton = new Spine.Skeleton(skeletonDataAsset.GetSkeletonData()); }

    // Moves the bones; blank art has none.
    public virtual void UpdateSkeleton() { }

    void Awake()
    {
        if (skeletonDataAsset) Initialize();
    }

    void Update()
    {
        if (!skeletonDataAsset) return;
        if (skeleton == null) Initialize();
        UpdateSkeleton();
    }
}
