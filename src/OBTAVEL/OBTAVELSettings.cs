using System.Collections.Generic;
using OBTAVEL.IAP;
using UnityEngine;

namespace OBTAVEL
{
    /// <summary>
    /// The framework's project settings.
    /// </summary>
    public class OBTAVELSettingsData : ScriptableObject
    {
        /// <summary>
        /// The sound every ButtonClickSound plays, by clip name.
        /// </summary>
        public string click_btn_sound = "ButtonClick";

        /// <summary>
        /// The products the store sells; BillingManagerBase looks them up by name or sku.
        /// </summary>
        public List<ProductProperties> products = new List<ProductProperties>
        {
            new ProductProperties { product = "SKU_ADMOB", sku = "remove_ads", type = ProductType.NonConsumable }
        };
    }

    public static class OBTAVELSettings
    {
        /// <summary>
        /// The game's settings, built in code.
        /// </summary>
        public static readonly OBTAVELSettingsData settings = ScriptableObject.CreateInstance<OBTAVELSettingsData>();
    }
}
