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
        return !BillingManager.IsProductPurchased(Products.SKU_ADMOB);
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
    /// Called by the billing once SKU_ADMOB is owned: every banner goes, then listeners hear ads are off.
    /// </summary>
    internal static void DisableAds()
    {
        AdsInterop.HideBanner();
        AdsInterop.HideNativeBanner();
        if (OnAdsEnabled != null)
            OnAdsEnabled(false);
    }
}
