using System.Collections;
using GameCommon;
using UnityEngine;

/// <summary>
/// Fades the game summary's thank-you and results panels in and out.
/// </summary>
[RequireComponent(typeof(GameSummaryController))]
public class SCGameSummaryAnimations : MonoBehaviour, IGameSummaryAnimations
{
    public CanvasGroup thankYouPanel;
    public CanvasGroup resultsPanel;
    public float fadeSeconds = 0.5f;

    public IEnumerator ThankYouIntroAnimation()
    {
        thankYouPanel.gameObject.SetActive(true);
        yield return StartCoroutine(Fade(thankYouPanel, 0f, 1f, fadeSeconds));
    }

    public IEnumerator ThankYouOutroAnimation()
    {
        yield return StartCoroutine(Fade(thankYouPanel, 1f, 0f, fadeSeconds));
        thankYouPanel.gameObject.SetActive(false);
    }

    public IEnumerator ResultsIntroAnimation()
    {
        resultsPanel.gameObject.SetActive(true);
        yield return StartCoroutine(Fade(resultsPanel, 0f, 1f, fadeSeconds));
    }

    public IEnumerator ResultsOutroAnimation()
    {
        yield return StartCoroutine(Fade(resultsPanel, 1f, 0f, fadeSeconds));
        resultsPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Moves the group's alpha from one value to another, one step per fixed update.
    /// </summary>
    public static IEnumerator Fade(CanvasGroup container, float from, float to, float seconds)
    {
        foreach (float t in LerpUtils.LerpOverTime(seconds))
        {
            container.alpha = Mathf.Lerp(from, to, t);
            yield return new WaitForFixedUpdate();
        }
    }
}
