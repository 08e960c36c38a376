// Stand-in for the Unity engine: the audio device; it prints what plays (written from the project's callers; nothing is drawn or heard).
using System.Globalization;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip(string name, float length = 1f)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        [System.NonSerialized] double endTime = -1;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public bool loop { get; set; }
        bool muted;

        // The device says when a playing source falls silent or sounds again.
        public bool mute
        {
            get { return muted; }
            set
            {
                if (value != muted && clip != null && isPlaying) Host.Print("[sound] " + (value ? "mute " : "unmute ") + clip.name);
                muted = value;
            }
        }
        public bool ignoreListenerPause { get; set; }

        public bool isPlaying { get { return endTime >= 0 && (loop || Engine.time < endTime - 1e-6); } }

        // Plays on awake.
        internal override void Enabled()
        {
            if (clip != null) Play();
        }

        internal override void Disabled() { endTime = -1; }

        // A source started while the listener is paused (and not ignoring the pause) does not play.
        public void Play()
        {
            if (clip == null || !isActiveAndEnabled || (AudioListener.pause && !ignoreListenerPause)) return;
            endTime = Engine.time + clip.length / (pitch == 0 ? 1 : System.Math.Abs(pitch));
            Host.Print(Describe(clip));
        }

        string Describe(AudioClip c)
        {
            string s = "[sound] play " + c.name;
            if (loop && c == clip) s += " loop";
            if (mute) s += " muted";
            if (pitch != 1) s += " pitch=" + pitch.ToString("0.###", CultureInfo.InvariantCulture);
            return s;
        }

        public void Stop()
        {
            if (clip != null && isPlaying) Host.Print("[sound] stop " + clip.name);
            endTime = -1;
        }

    }
}
