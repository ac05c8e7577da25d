/*
 * A serializable circle with a position, a radius and an arbitrary tag, plus static 2D sweep tests
 * for a moving circle. The tests check the circle against a segment, against a point, or against a
 * set of stationary circles. Each test solves a quadratic in t, the fraction of the move, and
 * keeps only roots below the current t (starting at 1), so the result is the earliest contact. The
 * segment sweep runs three tests in turn: the two endpoints, then the supporting line, keeping a
 * line hit only if it lies between the endpoints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fury
{
    [System.Serializable]
    class BoundingCircle
    {
        public Vector2 Position;
        public float Radius;

        /// <summary>
        /// Tag is left out of serialization, so a deserialized circle carries no tag.
        /// </summary>
        [NonSerialized]
        public object Tag;

        public BoundingCircle(Vector2 position, float radius, object tag)
        {
            Position = position;
            Tag = tag;
            Radius = radius;
        }

        /// <summary>
        /// Sweeps a circle of the given radius from start by delta against segment f0-f1; on
        /// success t is the contact fraction and x the contact point in unscaled coordinates.
        /// </summary>
        public static bool SweepSphere(Vector2 start, Vector2 delta, float radius, Vector2 f0, Vector2 f1, out Vector2 x, out float t)
        {
            // Dividing every position by the radius turns the moving circle into a unit circle, so
            // contact means distance 1; for example, radius 2 with a point 4 away becomes a point
            // 2 away.
            float inv_r = 1.0f / radius;

            // scale to unit sphere at 0;
            Vector2 p0 = f0;
            Vector2 p1 = f1;
            Vector2 center = start;
            Vector2 dp = delta;
            p0 *= inv_r;
            p1 *= inv_r;
            center *= inv_r;
            dp *= inv_r;

            float sqrLen_dp = dp.sqrMagnitude;

            Vector2 n;
            float n_n;

            bool found_t = false;

            x = Vector2.zero;
            t = 1.0f;

            float a, b, c;

            // Endpoint test: |center + t*dp - p0|^2 = 1 expands to a*t^2 + b*t + c = 0 with these
            // coefficients.
            a = sqrLen_dp;
            b = 2.0f * Vector2.Dot(dp, (center - p0));
            c = (p0 - center).sqrMagnitude - 1.0f;

            if (GetLowestPositiveRoot(a, b, c, ref t))
            {
                found_t = true;
                x = f0;
            }

            // a depends only on dp and is reused; f1 replaces the f0 result only if its root is
            // earlier than the t already found.
            b = 2.0f * Vector2.Dot(dp, (center - p1));
            c = (p1 - center).sqrMagnitude - 1.0f;

            if (GetLowestPositiveRoot(a, b, c, ref t))
            {
                found_t = true;
                x = f1;
            }

            // Line test: squared distance from the moving center to the line through p1 along n
            // equals 1, multiplied through by n_n so no division is needed.
            n = p0 - p1;
            Vector2 v = p1 - center;

            n_n = n.sqrMagnitude;

            float D = Vector2.Dot(n, dp);
            float R = Vector2.Dot(n, v);

            a = n_n * (-sqrLen_dp) + (D * D);
            b = n_n * (2.0f * Vector2.Dot(dp, v)) - 2.0f * D * R;
            c = n_n * (1.0f - v.sqrMagnitude) + (R * R);

            // The line's root goes to its own t, which is kept only for a contact on the segment.
            float line_t = t;
            if (GetLowestPositiveRoot(a, b, c, ref line_t))
            {
                // f is where the contact projects along n, measured from p1: f is 0 at p1 and 1 at
                // p0, so only 0..1 lies on the segment.
                float f = (D * line_t - R) / n_n;

                if (f >= 0.0 && f <= 1.0)
                {
                    found_t = true;
                    t = line_t;
                    x = (p1 + f * n) * radius;
                }
            }

            return found_t;
        }

        /// <summary>
        /// Point sweep from start to end; sweep_delta points backwards, but b uses the same
        /// reversed sign, so the quadratic still measures |start + t*(end-start) - point|.
        /// </summary>
        public static bool SweepSphere(Vector2 start, Vector2 end, float radius, Vector2 point, out float t)
        {
            Vector2 sphere_to_point = point - start;
            Vector2 sweep_delta = start - end;

            float a = Vector2.Dot(sweep_delta, sweep_delta);
            float b = 2f * Vector2.Dot(sweep_delta, sphere_to_point);
            float c = Vector2.Dot(sphere_to_point, sphere_to_point) - radius * radius;

            t = 1.0f;

            // A point already inside the radius at the start reports no hit and leaves t at 1.
            if (Vector2.Dot(sphere_to_point, sphere_to_point) > radius * radius && GetLowestPositiveRoot(a, b, c, ref t))
                return true;

            return false;
        }

        /// <summary>
        /// Returns where the moving circle stops: the end point if nothing is hit, otherwise start
        /// advanced by the earliest contact fraction.
        /// </summary>
        public static Vector2 SweepSphere(Vector2 start, Vector2 end, float radius, IEnumerable<BoundingCircle> circles)
        {
            Vector2 sweepDelta = end - start;

            float t = 1.0f;

            foreach(var bc in circles)
            {
                // c0 and c1 are equal, so deltaC is zero and each circle is treated as stationary;
                // relativeDelta is then the negated sweep.
                Vector2 c0 = bc.Position;
                Vector2 c1 = bc.Position;
                Vector2 deltaC = c1 - c0;
                float circleRadius = bc.Radius;

                Vector2 startToC = c0 - start;
                Vector2 relativeDelta = deltaC - sweepDelta;

                // Circles touch when their centers are radiusSum apart, for example 0.5 + 1.5 = 2.
                float radiusSum = radius + circleRadius;

                float a = Vector2.Dot(relativeDelta, relativeDelta);
                float b = 2f * Vector2.Dot(relativeDelta, startToC);
                float c = Vector2.Dot(startToC, startToC)
                        - radiusSum * radiusSum;

                // Start inside? Skip this circle.
                if (Vector2.Dot(startToC, startToC) <= radiusSum * radiusSum)
                   continue;

                float det = b * b - 4.0f * a * c;

                if (det >= 0.0f)
                {
                    float sqrt = (float)System.Math.Sqrt(det);

                    float denom = 1.0f / (2.0f * a);

                    float t1 = ((-b) + sqrt) * denom;
                    float t2 = (-b - sqrt) * denom;

                    // Unlike GetLowestPositiveRoot, a root of exactly 0 is accepted here. Only the
                    // smaller root is considered, and only if it beats the current t.
                    if(t1 > t2)
                    {
                        float swapTemp = t1;
                        t1 = t2;
                        t2 = swapTemp;
                    }

                    if (t1 >= 0f && t1 < t)
                        t = t1;
                }
                else
                    continue;
            }

            // For example, start (0,0), end (10,0) and t = 0.3 give (3,0).
            return start + (sweepDelta * t);
        }

        /// <summary>
        /// Solves a*t^2 + b*t + c = 0 and overwrites t only with a root that is strictly positive
        /// and below the incoming t, preferring the smaller root. With roots 1 and 2, an incoming t
        /// of 1.5 becomes 1, while an incoming t of 1 returns false and is unchanged.
        /// </summary>
        static bool GetLowestPositiveRoot(float a, float b, float c, ref float t)
        {
            float det = b * b - 4.0f * a * c;

            if (det < 0.0f)
                return false;

            float sqrt = (float)System.Math.Sqrt(det);

            float t0 = (-b - sqrt) / (2.0f * a);
            float t1 = (-b + sqrt) / (2.0f * a);

            if (t0 > t1)
            {
                float swapTemp = t1;
                t1 = t0;
                t0 = swapTemp;
            }

            if (t0 > 0.0f && t0 < t)
            {
                t = t0;
                return true;
            }
            else if (t1 > 0.0f && t1 < t)
            {
                t = t1;
                return true;
            }
            return false;
        }
    }
}
