using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays named scale animations on QUAVONOAgents. Each animation is a list of scale factors of
/// the agent's original scale, passed through in steps of StepTime seconds: "bigsmall" swells and
/// shrinks back, "smallbig" grows from nothing with a small overshoot. The agent's finish() is
/// called at the end; an agent already playing is left alone.
/// </summary>
public class KYAnimator : MonoBehaviour
{
    public delegate void handler(GameObject go);

    const float StepTime = 0.25f;

    public static KYAnimator instance;
    public Dictionary<string, float[]> dictionaryAnimation = new Dictionary<string, float[]>() {
        { "bigsmall", new float[] { 1f, 1.2f, 1f } },
        { "smallbig", new float[] { 0f, 1.2f, 1f } }
    };

    void Awake()
    {
        instance = this;
    }

    public void doAnim(QUAVONOAgent agent, string animationName)
    {
        if (agent.anime.name != string.Empty) {
            return;
        }
        agent.anime.name = animationName;
        float[] scales = dictionaryAnimation[animationName];
        for (int i = 1; i < scales.Length; i++) {
            EZAnimation.CompletionDelegate finished = null;
            if (i == scales.Length - 1) {
                finished = anim => agent.finish();
            }
            agent.anime.anim = AnimateScale.Do(agent.gameObject, EZAnimation.ANIM_MODE.By, agent.oriScale * scales[i - 1], agent.oriScale * scales[i],
                EZAnimation.GetInterpolator(EZAnimation.EASING_TYPE.Linear), StepTime, (i - 1) * StepTime, null, finished);
        }
    }
}
