using GameCommon;
using UnityEngine;

/// <summary>
/// An emotion button of the identity level, with its looks when up and held down.
/// </summary>
public class IdentityEmotionButton : MonoBehaviour
{
    public TextWrapper text;
    public Color upTextColour;
    public Color downTextColour;
    public Sprite upSprite;
    public Sprite downSprite;

    /// <summary>
    /// Name of an IdentityLevelController.Emotion member.
    /// </summary>
    public string emotion;
}
