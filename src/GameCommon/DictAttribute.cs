using UnityEngine;

namespace GameCommon
{
    /// <summary>
    /// Marks an InspectorDict field to be drawn as a dictionary in the inspector.
    /// </summary>
    public class DictAttribute : PropertyAttribute {}
}
