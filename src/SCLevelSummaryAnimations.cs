using System.Collections;
using GameCommon;
using UnityEngine;

/// <summary>
/// Fades the level summary's score panel in after the screen fade and out before it.
/// </summary>
[RequireComponent(typeof(LevelSummaryController))]
public class SCLevelSummaryAnimations : MonoBehaviour, ILevelSummaryAnimations
{
    public CanvasGroup scorePanel;
    public float fadeSeconds = 0.5f;

    public void LevelSummarySetup()
    {
        scorePanel.alpha = 0f;
    }

    public IEnumerator AfterFadeInAnimation()
    {
        yield return StartCoroutine(SCGameSummaryAnimations.Fade(scorePanel, 0f, 1f, fadeSeconds));
    }

    public IEnumerator BeforeFadeOutAnimation()
    {
        yield return StartCoroutine(SCGameSummaryAnimations.Fade(scorePanel, 1f, 0f, fadeSeconds));
    }
}
