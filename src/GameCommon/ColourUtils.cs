using UnityEngine;

namespace GameCommon
{
    public static class ColourUtils
    {
        /// <summary>
        /// "#RRGGBB", as used in rich text colour tags.
        /// </summary>
        public static string ColourToHex(Color colour)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", ToByte(colour.r), ToByte(colour.g), ToByte(colour.b));
        }

        private static int ToByte(float value)
        {
            return (int)System.Math.Round(Mathf.Clamp01(value) * 255f);
        }
    }
}
