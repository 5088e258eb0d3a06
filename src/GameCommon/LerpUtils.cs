using System.Collections.Generic;
using UnityEngine;

namespace GameCommon
{
    public static class LerpUtils
    {
        /// <summary>
        /// Fractions of the time elapsed since the first step, one per step, always ending with
        /// exactly 1.
        /// </summary>
        public static IEnumerable<float> LerpOverTime(float seconds)
        {
            float startTime = Time.time;
            float t = 0f;
            while (t < 1f)
            {
                t = seconds > 0f ? Mathf.Clamp01((Time.time - startTime) / seconds) : 1f;
                yield return t;
            }
        }

        public static float QuadIn(float t)
        {
            return t * t;
        }

        public static float QuadOut(float t)
        {
            return t * (2f - t);
        }

        public static float QuadInOut(float t)
        {
            return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
        }
    }
}
