/*
 * Static helpers shared by the game: tuning constants, geometry for a moving circle against fixed
 * circles, squared-distance checks that skip square roots, a component check, and cached coroutine
 * yield objects. The helpers live in nested types with static members, so the lazily created Utils
 * instance carries no state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class Utils
{

    private static Utils instance = null;

    private Utils() { }

    public static Utils Instance
    {
        get
        {
            // Created on first access, and the private constructor prevents any other instance.
            if (instance == null)
            {
                instance = new Utils();
            }

            return instance;
        }
    }

    public static class Constant
    {
        public static readonly float ANIM_TIME_BUBBLE_PUSH_EFFECT = 0.15f;
        public static readonly float ANIM_TIME_BUBBLE_EXPLODE = 0.4f;
        public static readonly float ANIM_TIME_BUBBLE_EXPLOSION_EFFECT = 0.7f;
        public static readonly float ANIM_TIME_BUBBLE_MAGIC_EFFECT = 0.35f;
        public static readonly float ANIM_TIME_BUBBLE_BOLT_EFFECT = 0.7f;
        public static readonly float GAME_PHYSIC_RADIUS_RATIO = 0.8f;
        public static readonly float GAME_CHECK_INTERSECTION = 0.9f;
        public static readonly float BUBBLE_SWAP_TIME = 0.13f;
        public static readonly float PHYSIC_BUBBLE_PUSH_SPEED = 0.45f;
        public static readonly float PHYSIC_GRAVITY_ACCELERATION = -9.8f;
    }

    public struct Math
    {
        public static bool CheckPointInsideCircle(Vector3 point, Vector3 cCenter, float cRadius)
        {
            Vector3 v = point - cCenter;
            // Compares squared lengths to avoid a square root. The test is strict, so point
            // (3,4,0) against centre 0 and radius 5 gives 25 < 25, which is false.
            return Math.QuickMagnitude(v) < cRadius * cRadius;
        }
        /// <summary>
        /// Tests a segment from pLine1 to pLine2 against a circle, where dot is how far along the
        /// segment the foot pE of the centre lies. A negative dot, meaning the centre lies behind
        /// pLine1, returns false. A foot past pLine2 tests only the distance to pLine2, and
        /// otherwise the perpendicular distance decides. For pLine1 (0,0,0), pLine2 (10,0,0),
        /// centre (5,1,0) and radius 2: dot is 5, pE is (5,0,0), and the distance 1 &lt; 2 gives
        /// true.
        /// </summary>
        public static bool CheckIntersectionBetweenLineAndCircle(Vector3 pLine1, Vector3 pLine2, Vector3 cCenter, float cRadius)
        {
            Vector3 pXA = cCenter - pLine1;
            // Equal end points normalize to zero, which makes dot 0 and pE equal to pLine1, so
            // only the distance from the centre to pLine1 counts.
            Vector3 mXA = (pLine2 - pLine1).normalized;
            float dot = Vector3.Dot(pXA, mXA);
            Vector3 pE = pLine1 + mXA * dot;
            if (dot < 0)
            {
                return false;
            }
            if (Vector3.Distance(pLine2, pLine1) < Vector3.Distance(pE, pLine1))
            {
                if (Vector3.Distance(cCenter, pLine2) < cRadius)
                {
                    return true;
                }
                return false;
            }

            Vector3 M = cCenter - pE;

            if (M.magnitude < cRadius)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the perpendicular distance from the centre to the infinite line through point
        /// along direction, divided by cRadius, so a value below 1 means the line crosses the
        /// circle. A centre behind point is measured the same way, since the sign of dot is not
        /// used. Point 0, direction (1,0,0), centre (5,2,0) and radius 4 give 2 / 4 = 0.5.
        /// direction is a struct copy, so Normalize leaves the caller's vector unchanged.
        /// </summary>
        public static float CheckIntersectionBetweenRayAndCircle(Vector3 point, Vector3 direction, Vector3 cCenter, float cRadius)
        {
            float intersection = 0;
            direction.Normalize();

            Vector3 aX = cCenter - point;

            float dot = Vector3.Dot(aX, direction);
            Vector3 p = point + dot * direction;

            intersection = Vector3.Distance(p, cCenter) / cRadius;
            return intersection;
        }

        /// <summary>
        /// Centre distance over the sum of the radii: below 1 the circles overlap, at 1 they touch,
        /// and above 1 they are apart. Centres 3 apart with radii 1 and 2 give 1.
        /// </summary>
        public static float CheckIntersectionBetweenCircleAndCirlce(Vector3 cCenter1, float cRadius1, Vector3 cCenter2, float cRadius2)
        {
            float intersection = 0;

            intersection = Vector3.Distance(cCenter1, cCenter2);
            intersection /= cRadius1 + cRadius2;
            return intersection;
        }

        /// <summary>
        /// Works like the ray test but divides by cRadius1 + cRadius2, so a value below 1 means a
        /// circle of cRadius1 moving along the line would touch the circle at cCenter.
        /// </summary>
        public static float CheckIntersectionBetweenRayAndCircleAtPoint(Vector3 point, Vector3 direction, Vector3 cCenter, float cRadius1, float cRadius2)
        {
            float intersection = 0;
            direction.Normalize();

            Vector3 aX = cCenter - point;

            float dot = Vector3.Dot(aX, direction);
            Vector3 p = point + dot * direction;

            intersection = Vector3.Distance(p, cCenter);
            intersection /= cRadius1 + cRadius2;
            return intersection;
        }

        /// <summary>
        /// Finds where the moving circle's centre sits when it first touches the fixed circle,
        /// moving from cCenter1 along direction. For cCenter1 (0,0,0), direction (1,0,0), cCenter2
        /// (10,1,0) and both radii 1: p is (10,0,0), the squared offset is 1, dS is 4 - 1 = 3,
        /// ratioScale is sqrt(3/100) ≈ 0.173, and the result is about (8.27,0,0), exactly 2 from
        /// cCenter2.
        /// </summary>
        public static Vector3 GetCentroidPointWhenCircleCollideWithOther(Vector3 cCenter1, float cRadius1, Vector3 direction, Vector3 cCenter2, float cRadius2)
        {
            Vector3 point = Vector3.zero;
            direction.Normalize();

            Vector3 aX = cCenter2 - cCenter1;

            float dot = Vector3.Dot(aX, direction);
            Vector3 p = cCenter1 + dot * direction;
            //p là hình chiếu của tâm cố định vuông góc với hướng chuyển động của bóng cần bắn
            float dH_p_cCenter2 = QuickMagnitude(cCenter2 - p);

            // dRadius minus the squared offset gives dS, the squared distance back along the path
            // from p to the contact centre. When the path misses the circle, dS is negative,
            // Mathf.Sqrt returns NaN, and so does the result.
            float dRadius = (cRadius1 + cRadius2) * (cRadius1 + cRadius2);

            //ss giữa bán kính của 2 đường tròn đc bắn [(R1+ R2)]^2  với khoảng cách giữa O2 và H_p
            float dS = dRadius - dH_p_cCenter2;

            //Khoảng cách từ C1 -> H_p
            Vector3 dH_p_cCenter1 = p - cCenter1;
            // When cCenter1 already lies at p this is 0, and the ratio below divides by zero.
            float dH_p_cCenter1_Sqr = QuickMagnitude(dH_p_cCenter1);

            //tỉ lệ giữa  [(R1+ R2)]^2 - khoảng cách[O2 -> H_p] /[O1 -> H_p]
            float ratioScale = Mathf.Sqrt(dS / dH_p_cCenter1_Sqr);

            //Vector từ cPoint1-> Hp * (1 - RationScale)
            point = dH_p_cCenter1 * (1 - ratioScale) + cCenter1;

            return point;
        }

        /// <summary>
        /// Values inside [min, max] come back unchanged, values past either end are reflected back
        /// into it. Any value comes back unchanged when max &lt;= min.
        /// </summary>
        public static float PingPong(float value, float min, float max)
        {
            // With min 0 and max 10, a value of 12 gives distance 2 and returns 8. A value of 25
            // gives distance 15, which Mathf.PingPong folds to 5, and returns 10 - 5 = 5.
            if (max <= min) return value;
            float dist = max - min;
            if (value > max)
            {
                float distance = value - max;
                float _c = Mathf.PingPong(distance, dist);
                return max - _c;
            }
            else if (value < min)
            {
                float distance = min - value;
                float _c = Mathf.PingPong(distance, dist);
                return min + _c;
            }
            return value;
        }

        /// <summary>
        /// Squared length, the same value as Vector3.sqrMagnitude, so callers compare it with a
        /// squared distance.
        /// </summary>
        public static float QuickMagnitude(Vector3 v3)
        {
            return v3.x * v3.x + v3.y * v3.y + v3.z * v3.z;
        }

        public static bool CheckDistanceOptimized(Vector3 from, Vector3 to, float dist)
        {
            Vector3 v = to - from;
            // Strict comparison of squared values, so a point exactly dist away fails.
            return QuickMagnitude(v) < dist * dist;
        }

        /// <summary>
        /// The out value is the squared distance, not the distance.
        /// </summary>
        public static bool CheckDistanceOutMagnitudeOptimized(Vector3 from, Vector3 to, float dist, out float magnitude)
        {
            Vector3 v = to - from;
            magnitude = QuickMagnitude(v);
            return magnitude < dist * dist;
        }

        /// <summary>
        /// Same as the overload above, but for an offset vector computed in advance.
        /// </summary>
        public static bool CheckDistanceOutMagnitudeOptimized(Vector3 v, float dist, out float magnitude)
        {
            magnitude = QuickMagnitude(v);
            return magnitude < dist * dist;
        }
    }

    public static class Checker
    {
        public static bool IsObjectHasComponent<T>(GameObject obj)
        {
            T component = obj.GetComponent<T>();
            if (component != null)
            {
                return true;
            }
            return false;
        }
    }

    public static class Yielder
    {

        /// <summary>
        /// Shared instances, so coroutines do not allocate a new yield object each time.
        /// </summary>
        private static WaitForEndOfFrame waitforendofframe = new WaitForEndOfFrame();
        public static WaitForEndOfFrame waitForEndOfFrame
        {
            get
            {
                return waitforendofframe;
            }
        }

        private static WaitForFixedUpdate waitforfixedupdate = new WaitForFixedUpdate();
        public static WaitForFixedUpdate waitForFixedUpdate
        {
            get
            {
                return waitforfixedupdate;
            }
        }


        private static Dictionary<float, WaitForSeconds> yieldDict = new Dictionary<float, WaitForSeconds>();
        /// <summary>
        /// Caches one WaitForSeconds per exact duration and never removes it, so each distinct
        /// value, such as each clip length passed from SoundInstance, adds a lasting entry.
        /// </summary>
        public static WaitForSeconds GetTimeYielder(float second)
        {
            if (!yieldDict.ContainsKey(second))
            {
                yieldDict.Add(second, new WaitForSeconds(second));
            }
            return yieldDict[second];
        }
    }
}
