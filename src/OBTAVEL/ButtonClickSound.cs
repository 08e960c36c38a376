/*
 * On each pointer click, plays the configured click sound with IgnorePause set and vibrates. The
 * static Play lets other code give the same feedback.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using OBTAVEL.Audio;

namespace OBTAVEL
{
    [DisallowMultipleComponent]
    [AddComponentMenu("Audio/Click Sound", 100)]
    public class ButtonClickSound : MonoBehaviour, IPointerClickHandler
    {
        public static void Play()
        {
            AudioControllerBase.Play(OBTAVELSettings.settings.click_btn_sound).IgnorePause().Start();
            Vibration.Vibrate();
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Play();
        }
    }
}
