using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace OBTAVEL
{
    /// <summary>
    /// A two-state button: a click flips the state. The object's Image shows sprite_on or
    /// sprite_off when they are set.
    /// </summary>
    public abstract class ToggleButton : PointerClickBase
    {
        public Sprite sprite_on;
        public Sprite sprite_off;

        public bool IsOn { get; private set; }

        private Image image;

        protected new virtual void Awake()
        {
            image = GetComponent<Image>();
            base.Awake();
        }

        public void SetToggle(bool value)
        {
            IsOn = value;
            if (image != null && sprite_on != null && sprite_off != null)
                image.sprite = value ? sprite_on : sprite_off;
            OnValueChanged(value);
        }

        protected abstract void OnValueChanged(bool value);

        public override void Click(PointerEventData eventData = null)
        {
            SetToggle(!IsOn);
        }
    }
}
