/*
 * Random helpers built on UnityEngine.Random.
 */
using System.Collections.Generic;

namespace GameCommon
{
    public static class RandomUtils
    {
        /// <summary>
        /// Fisher-Yates shuffle in place.
        /// </summary>
        public static void ShuffleList<T>(IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                // Range with int bounds excludes the maximum, so j falls in 0..i. Lists of zero or
                // one items are left unchanged.
                int j = UnityEngine.Random.Range(0, i + 1);
                T swap = list[i];
                list[i] = list[j];
                list[j] = swap;
            }
        }
    }
}
