using System;
using OBTAVEL.ADS;
using OBTAVEL.IAP;
using UnityEngine;

/// <summary>
/// The game's door to the ad service: ads are on until the remove-ads product (SKU_ADMOB) is owned.
/// </summary>
public static class ManagerGoogle
{
    /// <summary>
    /// Raised when ads turn on or off (a purchase or restore of SKU_ADMOB).
    /// </summary>
    public static event Action<bool> OnAdsEnabled;

    public static bool IsAdmobEnabled()
    {
        return !BillingManagerBase.IsProductPurchased(Products.SKU_ADMOB.ToString());
    }

    /// <summary>
    /// The shown banner's size in pixels; zero while no banner shows.
    /// </summary>
    public static Vector2 GetBannerSizeInPX()
    {
        return AdsInterop.BannerSizeInPX;
    }

    public static AdPosition GetAdPos()
    {
        return AdsInterop.BannerPosition;
    }

    public static void ShowInterstitial()
    {
        if (IsAdmobEnabled())
            AdsInterop.ShowInterstitial();
    }

    /// <summary>
    /// Called by the billing once ads change: with ads off every banner goes, then listeners hear it.
    /// </summary>
    internal static void SetAdsEnabled(bool enabled)
    {
        if (!enabled)
        {
            AdsInterop.HideBanner();
            AdsInterop.HideNativeBanner();
        }
        if (OnAdsEnabled != null)
            OnAdsEnabled(enabled);
    }
}
