/*
 * Binds a toggle to the music, sound or vibration setting, where a set toggle means muted or off.
 * OnEnable copies the current setting into the toggle with writes disabled, and OnValueChanged
 * writes user changes back.
 */
using UnityEngine;
using OBTAVEL.Audio;

namespace OBTAVEL.Audio
{
    [AddComponentMenu("Audio/Audio Toggle", 100)]
    public class AudioToggle : ToggleButton
    {
        public enum Toggles
        {
            Music,Sounds,Vibro
        };
        public Toggles ToggleType;


        bool active;

        protected override void Awake()
        {
            // The music toggle is always hidden. The vibration toggle is hidden on platforms
            // Vibration does not allow. Only toggles that stay shown run the base Awake.
            if(ToggleType == Toggles.Music || (ToggleType == Toggles.Vibro && !Vibration.IsAllowPlatform(Application.platform)))
                this.gameObject.SetActive(false);
            else
                base.Awake();
        }

        void OnEnable()
        {
            SetValues();
        }

        void SetValues()
        {
            // With active cleared, OnValueChanged ignores any change raised while SetToggle syncs
            // the control.
            active = false;
            bool param = false;

            switch (ToggleType)
            {
                case Toggles.Music:
                    param = StreamGroup.MUSIC.Container().IsMuted();
                    break;

                case Toggles.Sounds:
                    param = StreamGroup.FX.Container().IsMuted();
                    break;

                case Toggles.Vibro:
                    param = !Vibration.IsEnabled();
                    break;
            }

            SetToggle(param);
            active = true;
        }

        protected override void OnValueChanged(bool param)
        {
            if (!active)
                return;

            switch (ToggleType)
            {
                case Toggles.Music:
                    StreamGroup.MUSIC.Container().Mute(param);
                    break;

                case Toggles.Sounds:
                    // The state is read from the FX group but applied to every stream.
                    AudioControllerBase.MuteAllStreams(param);
                    break;

                case Toggles.Vibro:
                    Vibration.SetEnabled(!param);
                    break;
            }
        }
    }
}
