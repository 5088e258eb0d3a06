/*
 * A serializable pair of a string key and a float value.
 */
using System;

namespace GameCommon
{
    [Serializable]
    public class StringFloatInspectorPair
    {
        public string key;
        public float value;
    }
}
