// Stands in for the native ad bridge (the ad network's plugin on the phone): nothing is shown;
// it prints what it would show ("[ads] ...") and keeps the banner's state and size.
using System;
using UnityEngine;

namespace OBTAVEL.ADS
{
    public static class AdsInterop
    {
        public static event Action<bool> OnShowBannerAd;
        public static event Action OnHideBannerAd;
        public static event Action<AdPosition, AdSize> OnRefreshBannerAd;

        private static bool IsBannerShown { get; set; }
        public static AdPosition BannerPosition { get; private set; }
        private static AdSize BannerSize { get; set; } = AdSize.Banner;
        private static bool IsNativeBannerShown { get; set; }

        /// <summary>
        /// The shown banner's size in screen pixels (dp * dpi / 160); zero while hidden.
        /// </summary>
        public static Vector2 BannerSizeInPX
        {
            get
            {
                if (!IsBannerShown)
                    return Vector2.zero;
                float scale = Screen.dpi / 160f;
                return new Vector2(BannerSize.width * scale, BannerSize.height * scale);
            }
        }

        /// <summary>
        /// Shows the banner; one already shown elsewhere or in another size is refreshed instead.
        /// </summary>
        public static void ShowBanner(AdPosition pos, AdSize size)
        {
            if (IsBannerShown)
            {
                if (pos != BannerPosition || size.width != BannerSize.width || size.height != BannerSize.height)
                    RefreshBanner(pos, size);
                return;
            }
            IsBannerShown = true;
            BannerPosition = pos;
            BannerSize = size;
            Host.Print("[ads] banner shown " + pos + " " + size);
            if (OnShowBannerAd != null)
                OnShowBannerAd(true);
        }

        private static void RefreshBanner(AdPosition pos, AdSize size)
        {
            BannerPosition = pos;
            BannerSize = size;
            Host.Print("[ads] banner refreshed " + pos + " " + size);
            if (OnRefreshBannerAd != null)
                OnRefreshBannerAd(pos, size);
        }

        public static void HideBanner()
        {
            if (!IsBannerShown)
                return;
            IsBannerShown = false;
            Host.Print("[ads] banner hidden");
            if (OnHideBannerAd != null)
                OnHideBannerAd();
        }

        public static void ShowNativeBanner(AdPosition pos, AdSize size)
        {
            if (IsNativeBannerShown)
                return;
            IsNativeBannerShown = true;
            Host.Print("[ads] native banner shown " + pos + " " + size);
        }

        public static void HideNativeBanner()
        {
            if (!IsNativeBannerShown)
                return;
            IsNativeBannerShown = false;
            Host.Print("[ads] native banner hidden");
        }

        public static void ShowInterstitial()
        {
            Host.Print("[ads] interstitial shown");
        }

        /// <summary>
        /// A new start of the app shows no ad yet.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        public static void Reset()
        {
            IsBannerShown = false;
            IsNativeBannerShown = false;
            BannerPosition = AdPosition.BOTTOM_CENTER;
            BannerSize = AdSize.Banner;
        }
    }
}
