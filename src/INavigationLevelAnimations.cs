/*
 * Navigation level intro and outro animations, each run as a coroutine.
 */
using System.Collections;

public interface INavigationLevelAnimations
{
    IEnumerator IntroAnimation();
    IEnumerator OutroAnimation();
}
