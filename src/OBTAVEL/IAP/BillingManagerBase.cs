using System;
using UnityEngine;

namespace OBTAVEL.IAP
{
    public enum Products
    {
        Empty,
        SKU_ADMOB
    }

    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    /// <summary>
    /// One product of the settings' list: its Products name, its store sku and its type.
    /// </summary>
    [Serializable]
    public class ProductProperties
    {
        public string product;
        public string sku;
        public ProductType type;

        public static bool operator ==(ProductProperties prop, Products product)
        {
            return !ReferenceEquals(prop, null) && prop.product == product.ToString();
        }

        public static bool operator !=(ProductProperties prop, Products product)
        {
            return !(prop == product);
        }
    }

    /// <summary>
    /// Buys and restores the settings' products through the store; owned non-consumables are
    /// kept in PlayerPrefs ("IAP_" + product name = 1).
    /// </summary>
    public class BillingManagerBase
    {
        public static event Action<ProductProperties> OnPurchaseSucceded;
        public static event Action<ProductProperties> OnPurchaseCanceled;

        private const string owned_key = "IAP_";

        /// <summary>
        /// The product of that name; a blank entry (product Empty) when the list has none.
        /// </summary>
        public static ProductProperties GetPropertyByName(string name)
        {
            return Find(p => p.product == name);
        }

        public static ProductProperties GetPropertyBySku(string sku)
        {
            return Find(p => p.sku == sku);
        }

        private static ProductProperties Find(Predicate<ProductProperties> match)
        {
            ProductProperties prop = OBTAVELSettings.settings.products.Find(match);
            return prop ?? new ProductProperties { product = Products.Empty.ToString(), sku = "" };
        }

        public static bool IsProductPurchased(string name)
        {
            return PlayerPrefs.GetInt(owned_key + name, 0) == 1;
        }

        public static void Purchase(string name)
        {
            ProductProperties prop = GetPropertyByName(name);
            if (prop == Products.Empty)
            {
                Debug.LogError("BillingManager: unknown product " + name);
                return;
            }

            if (Store.Buy(prop.sku))
                Succeed(prop);
            else if (OnPurchaseCanceled != null)
                OnPurchaseCanceled(prop);
        }

        /// <summary>
        /// Gives back every non-consumable the store says this player paid for.
        /// </summary>
        public static void RestoreProducts()
        {
            foreach (string sku in Store.Restore())
            {
                ProductProperties prop = GetPropertyBySku(sku);
                if (prop.type == ProductType.NonConsumable && prop != Products.Empty && !IsProductPurchased(prop.product))
                    Succeed(prop);
            }
        }

        private static void Succeed(ProductProperties prop)
        {
            if (prop.type == ProductType.NonConsumable)
            {
                PlayerPrefs.SetInt(owned_key + prop.product, 1);
                PlayerPrefs.Save();
            }
            if (prop == Products.SKU_ADMOB)
                ManagerGoogle.DisableAds();
            if (OnPurchaseSucceded != null)
                OnPurchaseSucceded(prop);
        }
    }
}
