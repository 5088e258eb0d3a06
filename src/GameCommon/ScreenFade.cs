/*
 * Fades a CanvasGroup's alpha one step per yielded frame, paced by fadeSeconds through LerpUtils.
 */
using System.Collections;
using UnityEngine;

namespace GameCommon
{
    /// <summary>
    /// A full-screen black CanvasGroup: FadeIn reveals the scene, FadeOut covers it.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class ScreenFade : MonoBehaviour
    {
        public float fadeSeconds = 0.5f;

        public IEnumerator FadeIn()
        {
            yield return Fade(1f, 0f);
            // The object is deactivated only after the nested fade finishes, so it leaves the
            // active tree once the scene is fully revealed.
            gameObject.SetActive(false);
        }

        public IEnumerator FadeOut()
        {
            // The object is activated before fading, because an inactive object would not be seen
            // while alpha rises from 0 to 1.
            gameObject.SetActive(true);
            yield return Fade(0f, 1f);
        }

        private IEnumerator Fade(float from, float to)
        {
            CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
            foreach (float t in LerpUtils.LerpOverTime(fadeSeconds))
            {
                canvasGroup.alpha = Mathf.Lerp(from, to, t);
                yield return null;
            }
        }
    }
}
