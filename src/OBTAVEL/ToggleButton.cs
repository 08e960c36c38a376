/*
 * Click flips IsOn through SetToggle, which calls OnValueChanged every time, even when the value
 * set equals the current one.
 */
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    /// <summary>
    /// A two-state button: a click flips the state.
    /// </summary>
    public abstract class ToggleButton : PointerClickBase
    {
        public bool IsOn { get; private set; }

        /// <summary>
        /// "new" hides the base Awake; subclasses override this one and must call base to keep the
        /// base setup.
        /// </summary>
        protected new virtual void Awake()
        {
            base.Awake();
        }

        public void SetToggle(bool value)
        {
            IsOn = value;
            OnValueChanged(value);
        }

        protected abstract void OnValueChanged(bool value);

        public override void Click(PointerEventData eventData = null)
        {
            SetToggle(!IsOn);
        }
    }
}
