/*
 * Drives a legacy Animation component through a priority gate: a request goes ahead only if its
 * priority is higher than the current one or the current state's duration has run out. ChangeState
 * records the new state and calls OnStateChanged, which picks a clip: a movement clip chosen by
 * the parent unit's speed, or a random attack or death clip. CrossFade by name plays an existing
 * clip under the same gate and marks the state Custom without calling OnStateChanged. The clip
 * overload adds each clip to the component under its own name on first use.
 */
using System.Collections.Generic;
using Dalvevan;
using UnityEngine;
namespace Fury.Behaviors
{
    [AddComponentMenu("Fury/Animator")]
    [RequireComponent(typeof(Animation))]
    public class Animator : MonoBehaviour
    {
        /// <summary>
        /// Created on first use in the clip CrossFade, so clip.name is read once per clip.
        /// </summary>
        Dictionary<AnimationClip, string> CachedNames;
        public AnimationClip Idle;
        public AnimationClip Walk;
        public AnimationClip Run;
        public AnimationClip Sprint;
        public AnimationClip[] IdleBreaks;
        public AnimationClip[] Death;
        public AnimationClip[] Attack;
        /// <summary>
        /// Speed thresholds, checked in order: a speed of 1.5 is not below 1.0 but is below 2.0, so
        /// Walk plays.
        /// </summary>
        public float LimitIdle = 1.0f;
        public float LimitWalk = 2.0f;
        public float LimitRun = 3.5f;
        /// <summary>
        /// A request with equal or lower priority is dropped until CurrentStateChangedAt +
        /// CurrentStateDuration has passed (realtime seconds). Example: priority 2 set at t=10 for
        /// 1.5 s; another priority 2 request at t=11 is dropped, one at t=11.6 goes through.
        /// </summary>
        int CurrentStatePriority;
        float CurrentStateDuration;
        float CurrentStateChangedAt;
        public Unit Parent { get; internal set; }
        public AnimationStates CurrentState { get; private set; }
        /// <summary>
        /// Returns default, which is null for clips, on a null or empty array; the clip CrossFade
        /// then does nothing. The integer Range excludes its maximum, so the index stays in [0,
        /// Length).
        /// </summary>
        protected T Random<T>(T[] arr)
        {
            if (arr == null || arr.Length == 0)
            {
                return default(T);
            }

            return arr[UnityEngine.Random.Range(0, arr.Length)];
        }
        /// <summary>
        /// Unknown names return before any state is touched. A null queueMode cross-fades at once;
        /// otherwise the clip is queued.
        /// </summary>
        public void CrossFade(string name, int priority, float duration, QueueMode? queueMode, WrapMode mode = WrapMode.Loop)
        {
            AnimationState cachedState = animation[name];
            float currTime = Time.realtimeSinceStartup;

            // null check
            if (cachedState == null)
                return;

            // do we priority before
            if (priority <= CurrentStatePriority)
            {
                // can we interrupt someone with an higher priority (very rare)
                if (CurrentStateChangedAt + CurrentStateDuration >= currTime)
                    return;
            }

            // set new state
            CurrentStatePriority = priority;
            CurrentStateDuration = duration;
            CurrentStateChangedAt = currTime;

            CurrentState = AnimationStates.Custom;

            // cross fade to new state
            cachedState.wrapMode = mode;

            // is there a queue
            if (queueMode == null)
               animation.CrossFade(name, 0.25f);
            else
                animation.CrossFadeQueued(name, 0.25f, queueMode.Value);
        }
        /// <summary>
        /// Has no priority check of its own: callers pass through the gate in ChangeState first.
        /// </summary>
        protected void CrossFade(AnimationClip clip, WrapMode mode = WrapMode.Loop)
        {
            if (clip == null)
                return;

            // init out cache
            if (CachedNames == null) CachedNames = new Dictionary<AnimationClip, string>();

            string name;
            if (!CachedNames.TryGetValue(clip, out name))
            {
                name = clip.name;
                CachedNames.Add(clip, name);                
            }
            
            // add animation to our container
            if (animation.GetClip(name) != clip)
                animation.AddClip(clip, name);
  
            animation[name].wrapMode = mode;
            animation.CrossFade(name, 0.25f);
        }
        internal void ChangeState(AnimationStates newState, int priority, float duration)
        {
            float currTime = Time.realtimeSinceStartup;

            // do we have a priority, if not, then wait
            if (priority <= CurrentStatePriority)
            {
                // can we interrupt (very rare)
                if (CurrentStateChangedAt + CurrentStateDuration >= currTime)
                    return;
            }

            AnimationStates oldState = CurrentState;
            CurrentStatePriority = priority;
            CurrentStateDuration = duration;
            CurrentStateChangedAt = currTime;
            CurrentState = newState;

            // Runs only after the gate passed and all state fields were updated.
            OnStateChanged(oldState, newState);
        }
        public virtual void OnStateChanged(AnimationStates oldState, AnimationStates newState)
        {
            // States not listed here, such as Custom, leave the playing clip unchanged.
            switch (newState)
            {
                case AnimationStates.Move:
                    // Parent must be assigned before a Move change. With no movement controller
                    // the speed counts as 0, so Idle plays.
                    float vel = Parent.Controllers.MovementController == null ? 0.0f : Parent.Controllers.MovementController.Velocity.magnitude;

                    if (vel < LimitIdle)
                    {
                        CrossFade(Idle);
                    }
                    else if (vel < LimitWalk)
                    {
                        CrossFade(Walk);
                    }
                    else if (vel < LimitRun)
                    {
                        CrossFade(Run);
                    }
                    else
                    {
                        CrossFade(Sprint);
                    }
                    break;

                case AnimationStates.Attack:
                    // ClampForever holds the last frame. An empty Attack array leaves the current
                    // clip playing.
                    CrossFade(Random(Attack), WrapMode.ClampForever);
                    break;

                case AnimationStates.Death:
                    // play death and only once
                    CrossFade(Random(Death), WrapMode.ClampForever);
                    break;
            }
        }
    }
}
