using UnityEngine;

namespace GameCommon
{
    /// <summary>
    /// Marks a UI button object that scripts move and enable by its Button.
    /// </summary>
    public class UIButton : MonoBehaviour {}
}
