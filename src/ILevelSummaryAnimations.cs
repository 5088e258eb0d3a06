/*
 * Level summary hooks: a synchronous setup plus coroutines around the fade in and fade out.
 */
using System.Collections;
using System.Collections.Generic;

public interface ILevelSummaryAnimations{
	void LevelSummarySetup();
	IEnumerator AfterFadeInAnimation();
	IEnumerator BeforeFadeOutAnimation();
}
