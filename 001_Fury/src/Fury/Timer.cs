/*
 * A global list of delayed, repeating callbacks driven by the static Update. Start builds a timer
 * and appends it. Each Update subtracts the frame time from Delay; once Delay is negative, the
 * callback runs with the stored state on every later Update while Duration counts down. A timer is
 * dropped once Duration reaches zero or less.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fury
{
    public class Timer
    {
        float Delay;
        float Duration;
        Delegate Callback;
        object[] State;
        static List<Timer> Timers;

        #region Non-Static

        /// <summary>
        /// Instances only join the list through Start.
        /// </summary>
        internal Timer(float delay, float duration, Delegate callback, params object[] state)
        {
            this.Delay = delay;
            this.Duration = duration;
            this.Callback = callback;
            this.State = state;
        }

        #endregion Non-Static

        #region Static

        static Timer()
        {
            Timers = new List<Timer>();
        }

        public static Timer Start(float delay, float duration, Delegate callback, params object[] state)
        {
            Timer t = new Timer(delay, duration, callback, state);
            Timers.Add(t);
            return t;
        }

        public static void Clear()
        {
            Timers.Clear();
        }

        public static bool Remove(Timer t)
        {
            // A null timer returns false without touching the list.
            return t == null ? false : Timers.Remove(t);
        }

        internal static void Update()
        {
            // Count is re-read on every pass, so timers added by a callback run in the same pass;
            // RemoveAt with i-- keeps the next timer from being skipped.
            for (int i = 0; i < Timers.Count; i++)
            {
                var t = Timers[i];
                t.Delay -= Time.deltaTime;

                // Duration only starts counting after the delay has passed. A duration of 0
                // therefore fires exactly once.
                if (t.Delay < 0f)
                {
                    try
                    {
                        // A throwing callback is logged and the timer keeps running.
                        t.Callback.DynamicInvoke(t.State);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError("Timer could not execute callback method.");
                        Debug.LogError(e);
                    }

                    t.Duration -= Time.deltaTime;

                    Timers[i] = t;

                    if (t.Duration <= 0f)
                        Timers.RemoveAt(i--);
                }
            }
        }

        #endregion Static
    }
}
