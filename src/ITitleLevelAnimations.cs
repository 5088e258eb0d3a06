/*
 * Title flow animation coroutines for the title, welcome, login, terms and outro screens, plus
 * credits; SCTitleScreenAnimations implements them with skippable pans, zooms and fades.
 */
using System.Collections;

public interface ITitleLevelAnimations
{
    IEnumerator TitleIntroAnimation();
    IEnumerator TitleScreenOutroAnimation();
    IEnumerator WelcomeScreenIntroAnimation();
    IEnumerator WelcomeScreenOutroAnimation();
    IEnumerator LoginScreenIntroAnimation();
    IEnumerator LoginScreenOutroAnimation();
    IEnumerator TermsAndConditionsIntroAnimation();
    IEnumerator OutroIntroAnimation();
    IEnumerator OutroOutroAnimation();
    IEnumerator ShowCredits();
}
