/*
 * States passed to Animator.ChangeState: Unit asks Move each frame, Death on dying.
 */
namespace Fury.Behaviors
{
    public enum AnimationStates
    {
        Move,
        Attack,
        Death,
        Custom
    }
}
