/*
 * Each AudioRequest goes through Begin, which takes a Stream from one shared static list: the
 * music stream is reused, so new music cuts off the old, while a sound reuses any idle non-music
 * source or adds one to the hidden host. A source's volume is the request's volume times its group
 * container's volume, and its mute follows the container; Apply(group) recomputes both for that
 * group's streams. On each active-scene change, playing non-music loops are stopped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace OBTAVEL.Audio
{
    /// <summary>
    /// Plays music and sounds on AudioSources of the framework's hidden object. Clips load by name
    /// from Resources/Sounds, else the language's voice clip (LocalizationManager).
    /// </summary>
    public abstract class AudioControllerBase
    {
        /// <summary>
        /// The request's own volume is kept apart from the group's, so a group volume change can
        /// recompute the product.
        /// </summary>
        private class Stream
        {
            public AudioSource source;
            public StreamGroup group;
            public float volume;
        }

        /// <summary>
        /// Entries are reused, never removed one by one; the list is only emptied when Take finds
        /// its sources destroyed.
        /// </summary>
        private static readonly List<Stream> streams = new List<Stream>();

        /// <summary>
        /// The one music stream: a new music replaces the one playing.
        /// </summary>
        public static void PlayMusic(string name, float volume = 1f, bool loop = true)
        {
            new AudioRequest(Load(name), StreamGroup.MUSIC, volume).Loop(loop).Start();
        }

        public static void PlaySound(string name, StreamGroup group = StreamGroup.FX, float volume = 1f, bool loop = false)
        {
            new AudioRequest(Load(name), group, volume).Loop(loop).Start();
        }

        public static AudioRequest Play(string name)
        {
            return Play(Load(name));
        }

        public static AudioRequest Play(AudioClip clip)
        {
            return new AudioRequest(clip, StreamGroup.FX, 1f);
        }

        public static void MuteAllStreams(bool mute, bool save = true)
        {
            foreach (StreamGroup group in Enum.GetValues(typeof(StreamGroup)))
                group.Container().Mute(mute, save);
        }

        private static AudioClip Load(string name)
        {
            AudioClip clip = Resources.Load<AudioClip>("Sounds/" + name);
            // Resources wins; if both lookups give null, Begin plays nothing.
            return clip != null ? clip : LocalizationManager.GetSound(name);
        }

        internal static void Begin(AudioRequest request)
        {
            if (request.clip == null)
                return;
            Stream stream = Take(request.group);
            AudioSource source = stream.source;
            // Only the music stream can still be playing here, since sound streams are taken idle
            // or newly made.
            if (source.isPlaying)
                source.Stop();
            stream.volume = request.volume;
            source.clip = request.clip;
            source.pitch = request.pitch;
            source.loop = request.loop;
            source.ignoreListenerPause = request.ignore_pause;
            // Applied before Play so it starts at the right level: request volume 0.5 in a group
            // at 0.8 plays at 0.4.
            Apply(stream);
            source.Play();
        }

        /// <summary>
        /// Music takes the music stream; a sound takes an idle sound stream or a new one.
        /// </summary>
        private static Stream Take(StreamGroup group)
        {
            // A destroyed first source means the host was made again, so the entries are stale and
            // are dropped.
            if (streams.Count > 0 && streams[0].source == null)
                streams.Clear();
            if (streams.Count == 0)
            {
                // Removing first keeps StopLoops subscribed once, though this runs again after
                // every clear.
                SceneManager.activeSceneChanged -= StopLoops;
                SceneManager.activeSceneChanged += StopLoops;
            }
            // An idle sound stream is reused whatever group it had; its group is reset below.
            Stream stream = group == StreamGroup.MUSIC
                ? streams.Find(s => s.group == StreamGroup.MUSIC)
                : streams.Find(s => s.group != StreamGroup.MUSIC && !s.source.isPlaying);
            if (stream == null)
            {
                stream = new Stream { source = Hidden.Host().AddComponent<AudioSource>() };
                streams.Add(stream);
            }
            stream.group = group;
            return stream;
        }

        internal static void Apply(StreamGroup group)
        {
            foreach (Stream stream in streams)
            {
                // Skips sources destroyed before Take clears the list.
                if (stream.group == group && stream.source != null)
                    Apply(stream);
            }
        }

        private static void Apply(Stream stream)
        {
            StreamContainer container = stream.group.Container();
            stream.source.volume = stream.volume * container.Volume;
            stream.source.mute = container.IsMuted();
        }

        /// <summary>
        /// Looping sounds (a rocket's engine) end with their scene; music goes on.
        /// </summary>
        private static void StopLoops(UnityEngine.SceneManagement.Scene from, UnityEngine.SceneManagement.Scene to)
        {
            // Only looping non-music sounds stop; one-shot sounds play out and music goes on.
            foreach (Stream stream in streams)
            {
                if (stream.group != StreamGroup.MUSIC && stream.source != null && stream.source.loop && stream.source.isPlaying)
                    stream.source.Stop();
            }
        }
    }
}

namespace OBTAVEL
{
    /// <summary>
    /// The game's audio controller: AudioControllerBase's calls under the OBTAVEL namespace.
    /// </summary>
    public class AudioController : Audio.AudioControllerBase
    {
    }
}
