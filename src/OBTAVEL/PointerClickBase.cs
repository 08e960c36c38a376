using UnityEngine;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    /// <summary>
    /// A UI element whose pointer click calls Click.
    /// </summary>
    public abstract class PointerClickBase : MonoBehaviour, IPointerClickHandler
    {
        /// <summary>
        /// Nothing to set up here; derived classes call it from their own Awake.
        /// </summary>
        protected void Awake()
        {
        }

        public abstract void Click(PointerEventData eventData = null);

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            Click(eventData);
        }
    }
}
