using UnityEngine;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// A sound to play, made by AudioControllerBase.Play: set it up, then Start it.
    /// </summary>
    public class AudioRequest
    {
        internal readonly AudioClip clip;
        internal readonly StreamGroup group;
        internal readonly float volume;
        internal float pitch = 1f;
        internal bool loop;
        internal bool ignore_pause;

        internal AudioRequest(AudioClip clip, StreamGroup group, float volume)
        {
            this.clip = clip;
            this.group = group;
            this.volume = volume;
        }

        public AudioRequest Pitch(float value)
        {
            pitch = value;
            return this;
        }

        public AudioRequest Loop(bool value)
        {
            loop = value;
            return this;
        }

        /// <summary>
        /// Plays even while the audio listener is paused (menu clicks).
        /// </summary>
        public AudioRequest IgnorePause()
        {
            ignore_pause = true;
            return this;
        }

        /// <summary>
        /// Plays it; nothing plays when there is no clip.
        /// </summary>
        public void Start()
        {
            AudioControllerBase.Begin(this);
        }
    }
}
