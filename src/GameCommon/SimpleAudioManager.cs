using UnityEngine;

namespace GameCommon
{
    /// <summary>
    /// Plays clips on audio sources added to its own object.
    /// </summary>
    public class SimpleAudioManager : MonoBehaviour
    {
        /// <summary>
        /// A sound started by PlayFancy, kept to change or stop it later.
        /// </summary>
        public class Handle
        {
            public AudioSource source;
        }

        public void Play(AudioClip clip)
        {
            PlayFancy(clip, 1f, false);
        }

        public Handle PlayFancy(AudioClip clip, float volume, bool loop)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.loop = loop;
            source.Play();
            return new Handle { source = source };
        }
    }
}
