/*
 * Code breaker level animations as coroutines: level intro and outro, opening one or all locks,
 * revealing a correct digit, resetting locks.
 */
using System.Collections;

public interface ICodeBreakerLevelAnimations
{
    IEnumerator LevelIntroAnimation();
    IEnumerator LevelOutroAnimation();
    IEnumerator OpenSingleLockAnimation(int lockNum);
    IEnumerator CorrectDigitAnimation(int digitPosition, int digit);
    IEnumerator ResetLockAnimation();
    IEnumerator OpenAllLocksAnimation();
    
}
