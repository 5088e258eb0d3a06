using System;
using System.Collections;
using UnityEngine;

namespace GameCommon
{
    public static class AudioUtils
    {
        public static IEnumerator FadeAudioIn(float seconds)
        {
            return FadeListener(0f, 1f, seconds);
        }

        public static IEnumerator FadeAudioOut(float seconds)
        {
            return FadeListener(1f, 0f, seconds);
        }

        /// <summary>
        /// Starts newClip looping at zero volume and fades it up to volume while the old loop fades
        /// down and stops; the new handle is handed to onNewHandle as soon as it plays.
        /// </summary>
        public static IEnumerator CrossFadeLoops(SimpleAudioManager.Handle oldHandle, AudioClip newClip,
            SimpleAudioManager audioManager, float seconds, float volume, Action<SimpleAudioManager.Handle> onNewHandle)
        {
            SimpleAudioManager.Handle newHandle = audioManager.PlayFancy(newClip, 0f, true);
            onNewHandle(newHandle);
            float oldVolume = oldHandle.source.volume;
            foreach (float t in LerpUtils.LerpOverTime(seconds))
            {
                oldHandle.source.volume = Mathf.Lerp(oldVolume, 0f, t);
                newHandle.source.volume = Mathf.Lerp(0f, volume, t);
                yield return null;
            }
            oldHandle.source.Stop();
        }

        private static IEnumerator FadeListener(float from, float to, float seconds)
        {
            foreach (float t in LerpUtils.LerpOverTime(seconds))
            {
                AudioListener.volume = Mathf.Lerp(from, to, t);
                yield return null;
            }
        }
    }
}
