/*
 * Copies or blends a transform's local position and scale; rotation is never touched.
 */
using UnityEngine;

namespace GameCommon
{
    /// <summary>
    /// A local position and scale, used to place transforms at marker transforms.
    /// </summary>
    public struct TransformState
    {
        public Vector3 localPosition;
        public Vector3 localScale;

        public static void SetLocal(Transform target, Transform source)
        {
            target.localPosition = source.localPosition;
            target.localScale = source.localScale;
        }

        /// <summary>
        /// A straight linear blend with t unclamped. Going from (0, -400) to (0, 0), t = 0.5 gives
        /// (0, -200), and a t above 1 overshoots past to.
        /// </summary>
        public static TransformState LerpLocal(Transform from, Transform to, float t)
        {
            return new TransformState
            {
                localPosition = from.localPosition + (to.localPosition - from.localPosition) * t,
                localScale = from.localScale + (to.localScale - from.localScale) * t
            };
        }

        public void SetOn(Transform target)
        {
            target.localPosition = localPosition;
            target.localScale = localScale;
        }
    }
}
