/*
 * Base for components that follow the ad banner. It reads the banner's pixel size and screen
 * position, turns the position into a normalized anchor, and passes both to BannerUpdated for
 * subclasses to handle. The update runs on enable and again when ads are enabled or a banner is
 * shown, hidden or refreshed. OnDisable removes the same four subscriptions.
 */
using UnityEngine;
using UnityEngine.UI;

namespace OBTAVEL.ADS
{
    public abstract class BannerListener : MonoBehaviour
    {
        /// <summary>
        /// ContextMenu lets the update be run by hand from the component's inspector menu.
        /// </summary>
        [ContextMenu("UpdateBanner")]
        protected void UpdateBannerPanel()
        {
            BannerUpdated(ManagerGoogle.GetBannerSizeInPX(), GetAnchor(ManagerGoogle.GetAdPos()));
        }

        /// <summary>
        /// Empty by default, so a subclass that does not override it ignores banner updates.
        /// </summary>
        protected virtual void BannerUpdated(Vector2 sz, Vector2 anchor)
        {

        }

        protected virtual void OnEnable()
        {
            UpdateBannerPanel();

            ManagerGoogle.OnAdsEnabled += OnBannerChanged;
            AdsInterop.OnHideBannerAd += UpdateBannerPanel;
            AdsInterop.OnShowBannerAd += OnBannerChanged;

            AdsInterop.OnRefreshBannerAd += OnBannerRefreshed;
        }

        protected virtual void OnDisable()
        {
            ManagerGoogle.OnAdsEnabled -= OnBannerChanged;
            AdsInterop.OnHideBannerAd -= UpdateBannerPanel;
            AdsInterop.OnShowBannerAd -= OnBannerChanged;

            AdsInterop.OnRefreshBannerAd -= OnBannerRefreshed;
        }

        /// <summary>
        /// This adapter and OnBannerRefreshed ignore their event arguments and read the banner
        /// state again.
        /// </summary>
        private void OnBannerChanged(bool param)
        {
            UpdateBannerPanel();
        }

        private void OnBannerRefreshed(AdPosition pos, AdSize size)
        {
            UpdateBannerPanel();
        }

        /// <summary>
        /// Maps an ad position to a viewport point, with x from 0 (left) to 1 (right) and y from 0
        /// (bottom) to 1 (top). For example, TOP_RIGHT gives (1, 1), and any unlisted position
        /// stays (0, 0).
        /// </summary>
        private Vector2 GetAnchor(AdPosition ad_position)
        {
            Vector2 res = Vector2.zero;

            switch (ad_position)
            {
                case AdPosition.BOTTOM_CENTER:
                    res.y = 0;
                    res.x = 0.5f;
                    break;
                case AdPosition.TOP:
                    res.y = 1;
                    res.x = 0.5f;
                    break;
                case AdPosition.BOTTOM_LEFT:
                    res.y = 0;
                    res.x = 0;
                    break;
                case AdPosition.BOTTOM_RIGHT:
                    res.y = 0;
                    res.x = 1;
                    break;
                case AdPosition.TOP_LEFT:
                    res.y = 1;
                    res.x = 0;
                    break;
                case AdPosition.TOP_RIGHT:
                    res.y = 1;
                    res.x = 1;
                    break;
                case AdPosition.CENTER:
                    res.y = 0.5f;
                    res.x = 0.5f;
                    break;
                case AdPosition.LEFT:
                    res.y = 0.5f;
                    res.x = 0;
                    break;
                case AdPosition.RIGHT:
                    res.y = 0.5f;
                    res.x = 1;
                    break;
            }

            return res;
        }
    }
}
