/*
 * Shows or hides a store button to match its product's state and starts a purchase when clicked.
 * SKU_ADMOB is tracked through the ads-enabled event. Any other product is tracked through
 * purchase success and cancel events.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace OBTAVEL.IAP
{

    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Purchase Button")]
    public class PurchaseButton : OBTAVEL.PointerClickBase
    {

        [FormerlySerializedAs("product")]
        [SerializeField] private Products productName = Products.SKU_ADMOB;

        public Products product
        {
            get { return productName; }
            set
            {
                // Unsubscribe must run while productName still holds the old value, so the
                // handlers that were added for that product are the ones removed.
                if (productName == value) { return; }

                Unsubscribe();

                productName = value;

                Subscribe();
                // Refreshes visibility right away for the new product, without waiting for an
                // event.
                EnableObject();
            }
        }

        protected void Start()
        {
            Subscribe();
            EnableObject();
        }

        protected void OnDestroy()
        {
            Unsubscribe();
        }
        //---------------------------------------------------------------------

        public override void Click(PointerEventData eventData = null)
        {
            BillingManagerBase.Purchase(product.ToString());
        }

        private void Subscribe()
        {
            // The ads product listens only for ads being enabled; purchase events are not hooked
            // for it.
            if (productName == Products.SKU_ADMOB)
            {
                ManagerGoogle.OnAdsEnabled += EnableObject;
                return;
            }

            BillingManagerBase.OnPurchaseSucceded += OnPurchaseSucceded;
            BillingManagerBase.OnPurchaseCanceled += OnPurchaseCancelled;
        }

        private void Unsubscribe()
        {
            if (productName == Products.SKU_ADMOB)
            {
                ManagerGoogle.OnAdsEnabled -= EnableObject;
                return;
            }

            BillingManagerBase.OnPurchaseSucceded -= OnPurchaseSucceded;
            BillingManagerBase.OnPurchaseCanceled -= OnPurchaseCancelled;
        }

        //---------------------------------------------------------------------

        private void EnableObject()
        {
            var enabled = false;

            if (product == Products.SKU_ADMOB)
            {
                // Outside the editor and mobile platforms the ads button stays hidden.
                if (Application.isEditor || Application.isMobilePlatform)
                    enabled = ManagerGoogle.IsAdmobEnabled();
            }
            else
            {
                // A purchasable product's button shows only until the product is bought.
                enabled = !BillingManager.IsProductPurchased(productName);
            }

            EnableObject(enabled);
        }

        private void EnableObject(bool enabled)
        {
            gameObject.SetActive(enabled);
        }

        //---------------------------------------------------------------------

        private void EnableObject(ProductProperties prop, bool enable)
        {
            // Only acts for non-consumable purchases of this button's own product. A success hides
            // the button, and a cancel shows it again.
            if (prop == product && prop.type == ProductType.NonConsumable)
            { EnableObject(enable); }
        }

        private void OnPurchaseSucceded(ProductProperties prop)
        {
            EnableObject(prop, false);
        }

        private void OnPurchaseCancelled(ProductProperties prop)
        {
            EnableObject(prop, true);
        }
    }
}
