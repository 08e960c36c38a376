/*
 * On iOS players, a click restores earlier purchases through BillingManagerBase. On any other
 * platform, the button hides itself in Awake and skips the base setup.
 */
using UnityEngine;
using UnityEngine.UI;
using OBTAVEL;
using UnityEngine.EventSystems;

namespace OBTAVEL.IAP
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Restore iOS Purchase Button")]
    public class RestorePurchaseButton : PointerClickBase
    {
        protected new void Awake()
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                base.Awake();
            else
                this.gameObject.SetActive(false);
        }

        public override void Click(PointerEventData eventData = null)
        {
            BillingManagerBase.RestoreProducts();
        }
    }
}
