// Stand-in for the UI kit's animations (EZ GUI style): EZAnimation, AnimatePosition, AnimateScale,
// PunchPosition, PunchScale, run over time on their object by its EZAnimator.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
    public enum ANIM_MODE { By = 2 }
    public enum EASING_TYPE { Linear = 0 }

    public delegate float Interpolator(float time, float start, float delta, float duration);
    public delegate void CompletionDelegate(EZAnimation anim);

    protected Transform subject;
    Vector3 begin, target; // a punch's begin is the value when it starts
    Interpolator interp;   // null for a punch
    float duration, delay, elapsed;
    bool started;
    CompletionDelegate startDelegate, completedDelegate;

    public static Interpolator GetInterpolator(EASING_TYPE type)
    {
        return (time, start, delta, duration) => duration > 0 ? start + delta * time / duration : start + delta;
    }

    // The subject's value that the animation drives.
    protected abstract Vector3 Value { get; set; }

    // Tweens from begin to dest (the game passes both ends, with mode By too), or punches by
    // magnitude when interp is null: a shake that dies away back to where it started.
    protected static T Run<T>(T anim, GameObject sub, Vector3 begin, Vector3 target, Interpolator interp, float dur,
        float delay, CompletionDelegate startDel, CompletionDelegate del) where T : EZAnimation
    {
        anim.subject = sub.transform;
        anim.begin = begin;
        anim.target = target;
        anim.interp = interp;
        anim.duration = dur;
        anim.delay = delay;
        anim.startDelegate = startDel;
        anim.completedDelegate = del;
        (sub.GetComponent<EZAnimator>() ?? sub.AddComponent<EZAnimator>()).running.Add(anim);
        return anim;
    }

    // Advances the animation by dt; false once it has finished.
    internal bool Step(float dt)
    {
        elapsed += dt;
        if (elapsed < delay) return true;
        if (!started)
        {
            started = true;
            if (interp == null) begin = Value;
            if (startDelegate != null) startDelegate(this);
        }
        float time = Math.Min(elapsed - delay, duration);
        if (interp != null)
            Value = new Vector3(interp(time, begin.x, target.x - begin.x, duration),
                interp(time, begin.y, target.y - begin.y, duration), interp(time, begin.z, target.z - begin.z, duration));
        else
            Value = begin + target * Punch(duration > 0 ? time / duration : 1);
        if (time < duration) return true;
        if (completedDelegate != null) completedDelegate(this);
        return false;
    }

    static float Punch(float progress)
    {
        return progress >= 1 ? 0 : (float)(Math.Pow(2, -10 * progress) * Math.Sin(progress * 2 * Math.PI / 0.3));
    }
}

// Runs the EZAnimations started on its object, in order, each frame.
public class EZAnimator : MonoBehaviour
{
    internal readonly List<EZAnimation> running = new List<EZAnimation>();

    void Update()
    {
        foreach (EZAnimation anim in running.ToArray())
            if (!anim.Step(Time.deltaTime)) running.Remove(anim);
    }
}

public class AnimatePosition : EZAnimation
{
    public static AnimatePosition Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp,
        float dur, float delay, CompletionDelegate startDel, CompletionDelegate del)
    {
        return Run(new AnimatePosition(), sub, begin, dest, interp, dur, delay, startDel, del);
    }

    protected override Vector3 Value { get { return subject.localPosition; } set { subject.localPosition = value; } }
}

public class AnimateScale : EZAnimation
{
    public static AnimateScale Do(GameObject sub, ANIM_MODE mode, Vector3 begin, Vector3 dest, Interpolator interp,
        float dur = 0, float delay = 0, CompletionDelegate startDel = null, CompletionDelegate del = null)
    {
        return Run(new AnimateScale(), sub, begin, dest, interp, dur, delay, startDel, del);
    }

    protected override Vector3 Value { get { return subject.localScale; } set { subject.localScale = value; } }
}

public class PunchPosition : EZAnimation
{
    public static PunchPosition Do(GameObject sub, Vector3 mag, float dur, float delay,
        CompletionDelegate startDel = null, CompletionDelegate del = null)
    {
        return Run(new PunchPosition(), sub, Vector3.zero, mag, null, dur, delay, startDel, del);
    }

    protected override Vector3 Value { get { return subject.localPosition; } set { subject.localPosition = value; } }
}

public class PunchScale : EZAnimation
{
    public static PunchScale Do(GameObject sub, Vector3 mag, float dur, float delay, CompletionDelegate startDel,
        CompletionDelegate del)
    {
        return Run(new PunchScale(), sub, Vector3.zero, mag, null, dur, delay, startDel, del);
    }

    protected override Vector3 Value { get { return subject.localScale; } set { subject.localScale = value; } }
}
