// Stand-in for the sprite kit's sprites (SpriteManager 2 style): SpriteRoot, AutoSpriteBase, PackedSprite.
using UnityEngine;

public class SpriteRoot : MonoBehaviour
{
    // CCW and CW as in the kit; CLOCKWISE and COUNTER_CLOCKWISE are the game's names for the same
    // two values (1 mirrors the sprite).
    public enum WINDING_ORDER { CCW = 0, CW = 1, CLOCKWISE = 0, COUNTER_CLOCKWISE = 1 }

    public WINDING_ORDER winding;
    public float width;
    public float height;

    // Takes the sprite out of its scroll list's clipping; nothing is clipped here.
    public virtual void Unclip() { }
}

// A sprite with frame animations, by index; blank art has one frame, so a playing animation holds
// the frame set.
public class AutoSpriteBase : SpriteRoot
{
    int currentAnimation = -1; // -1: the static frame
    int currentFrame;
    bool playing;

    public void SetCurFrame(int index) { currentFrame = index; }

    // Plays the animation unless it is playing already.
    public void DoAnim(int index)
    {
        if (currentAnimation != index || !playing) PlayAnim(index);
    }

    // Plays the animation from its first frame.
    public void PlayAnim(int index)
    {
        currentAnimation = index;
        currentFrame = 0;
        playing = true;
    }

    public void PauseAnim() { playing = false; }

    public void StopAnim()
    {
        playing = false;
        currentFrame = 0;
    }

    public void RevertToStatic()
    {
        StopAnim();
        currentAnimation = -1;
    }
}

public class PackedSprite : AutoSpriteBase
{
}
