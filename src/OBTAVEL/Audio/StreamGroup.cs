/*
 * Gives each audio group one StreamContainer, made on first use and cached in a static dictionary,
 * so every caller shares the same object and its volume event. The container stores no values
 * itself. Each read goes to PlayerPrefs. Each change writes the pref, saves to disk unless told
 * not to, and has AudioControllerBase apply the group's settings.
 */
using System;
using System.Collections.Generic;
using OBTAVEL.Audio;
using UnityEngine;

namespace OBTAVEL
{
    public enum StreamGroup
    {
        MUSIC,
        FX
    }

    public static class StreamGroupExtensions
    {
        private static readonly Dictionary<StreamGroup, StreamContainer> containers = new Dictionary<StreamGroup, StreamContainer>();

        /// <summary>
        /// The group's mute and volume settings.
        /// </summary>
        public static StreamContainer Container(this StreamGroup group)
        {
            StreamContainer container;
            if (!containers.TryGetValue(group, out container))
                containers[group] = container = new StreamContainer(group);
            return container;
        }
    }
}

namespace OBTAVEL.Audio
{
    /// <summary>
    /// A group's mute and volume, kept in PlayerPrefs ("Audio.GROUP.Mute" 0/1, "Audio.GROUP.Volume"
    /// 0..1) and applied to the group's playing sources. Save writes the prefs to disk at once.
    /// </summary>
    public class StreamContainer
    {
        private readonly StreamGroup group;

        public event Action<float> OnGroupVolumeChanged;

        internal StreamContainer(StreamGroup group)
        {
            this.group = group;
        }

        public float Volume
        {
            // The key uses the enum name, for example "Audio.MUSIC.Volume". A volume that was
            // never set reads as 1.
            get { return PlayerPrefs.GetFloat("Audio." + group + ".Volume", 1f); }
        }

        public bool IsMuted()
        {
            // Only a stored 1 counts as muted; a missing key reads 0, so the default is unmuted.
            return PlayerPrefs.GetInt("Audio." + group + ".Mute", 0) == 1;
        }

        public void Mute(bool mute, bool save = true)
        {
            PlayerPrefs.SetInt("Audio." + group + ".Mute", mute ? 1 : 0);
            // With save false the change stays in PlayerPrefs' memory until a later save.
            if (save)
                PlayerPrefs.Save();
            AudioControllerBase.Apply(group);
        }

        public void SetVolume(float volume, bool save = true)
        {
            // For example, 1.5 is stored as 1 and -0.2 as 0, and listeners receive the clamped
            // value.
            volume = Mathf.Clamp01(volume);
            PlayerPrefs.SetFloat("Audio." + group + ".Volume", volume);
            if (save)
                PlayerPrefs.Save();
            AudioControllerBase.Apply(group);
            // The event is raised after Apply and only on volume changes; Mute raises nothing.
            if (OnGroupVolumeChanged != null)
                OnGroupVolumeChanged(volume);
        }
    }
}
