/*
 * Promotional level animation contract: a setup step and coroutine intro and outro, include and
 * exclude indicators placed at a given Transform for a brochure number, correct or incorrect
 * sequence feedback keyed on the last brochure, and hiding or fading the active indicator.
 */
using System.Collections;
using UnityEngine;

public interface IPromotionalLevelAnimations
{
    void SetupIntro();
    IEnumerator DoIntro();
    IEnumerator DoOutro();

    IEnumerator ShowIncludeIndicator(int brochureNum, Transform position);
    IEnumerator ShowExcludeIndicator(int brochureNum, Transform position);
    IEnumerator HoldExcludeIndicatorAt(Transform position);
    IEnumerator HideIndicator();

    IEnumerator ShowSequenceCorrect(int lastBrochureNum, Transform lastBrochureNumPosition);
    IEnumerator ShowSequenceIncorrect(int lastBrochureNum, Transform lastBrochureNumPosition);
    
    IEnumerator HideActiveIndicator();
    IEnumerator FadeActiveIndicator();
}
