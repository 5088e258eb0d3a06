/*
 * Coroutine animations for entering and leaving the thank-you and results summary screens.
 */
using System.Collections;

public interface IGameSummaryAnimations
{
    IEnumerator ThankYouIntroAnimation();
    IEnumerator ThankYouOutroAnimation();
    IEnumerator ResultsIntroAnimation();
    IEnumerator ResultsOutroAnimation();
}
