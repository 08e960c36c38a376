/*
 * Adds Products-enum overloads over BillingManagerBase's string-keyed API. Each one converts the
 * enum value to its name, then looks up the product's properties, type or sku, purchases it, or
 * checks whether it is owned.
 */
namespace OBTAVEL.IAP
{
    public class BillingManager : BillingManagerBase
    {
        /// <summary>
        /// Gets the properties of product like sku and product type.
        /// </summary>
        /// <returns>The property.</returns>
        /// <param name="product">Product.</param>
        public static ProductProperties GetProperty(Products product)
        {
            return GetPropertyByName(product.ToString());
        }

        public static ProductType GetProductType(Products prod)
        {
            return GetProperty(prod).type;
        }

        public static string GetProductSku(Products prod)
        {
            return GetProperty(prod).sku;
        }

        public static Products GetProduct(string sku_alias)
        {
            // Reverse lookup from sku to enum, passing Products.Empty as the fallback to ToEnum.
            return GetPropertyBySku(sku_alias).product.ToEnum(Products.Empty);
        }

        public static void Purchase(Products product)
        {
            Purchase(product.ToString());
        }

        [System.Obsolete("Use Purchase(Products product) instead.")]
        public static void PurchaseSubscription(Products product)
        {
            Purchase(product);
        }

        public static bool IsProductPurchased(Products prod)
        {
            return IsProductPurchased(prod.ToString());
        }
    }
}
