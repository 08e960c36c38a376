using OBTAVEL.SceneManagement;

namespace OBTAVEL.ADS.Core
{
    /// <summary>
    /// Shows a banner on each scene where it is visible while ads are on, hides it elsewhere.
    /// </summary>
    public abstract class BannerAdLifecycle : IServiceFadeReceiver
    {
        // The override and the scene it was made for.
        private string override_scene;
        private bool? override_visible;
        private AdPosition override_pos;
        private AdSize override_size;

        protected virtual bool IsVisibleOnScene(string scene_name)
        {
            return true;
        }

        public void OnSceneShown(string scene_name)
        {
            if (scene_name != override_scene)
                override_scene = null;
            Apply(scene_name);
        }

        /// <summary>
        /// Overrides visibility (null: the scene's rule), position and size on the current scene.
        /// </summary>
        public void OverrideSettings(bool? visible, AdPosition pos, AdSize size)
        {
            override_scene = SceneLoaderBase.GetCurrentSceneName();
            override_visible = visible;
            override_pos = pos;
            override_size = size;
            Apply(override_scene);
        }

        private void Apply(string scene_name)
        {
            bool overridden = scene_name == override_scene;
            bool visible = overridden && override_visible.HasValue ? override_visible.Value : IsVisibleOnScene(scene_name);

            if (visible && ManagerGoogle.IsAdmobEnabled())
                Show(overridden ? override_pos : AdPosition.BOTTOM_CENTER, (overridden ? override_size : null) ?? AdSize.Banner);
            else
                Hide();
        }

        protected abstract void Show(AdPosition pos, AdSize size);

        protected abstract void Hide();
    }

    /// <summary>
    /// The small banner (a ServiceFade receiver).
    /// </summary>
    public class SmallBannerAdLifecycle : BannerAdLifecycle
    {
        protected override void Show(AdPosition pos, AdSize size)
        {
            AdsInterop.ShowBanner(pos, size);
        }

        protected override void Hide()
        {
            AdsInterop.HideBanner();
        }
    }

    /// <summary>
    /// The native banner, by the same rules.
    /// </summary>
    public class NativeBannerAdLifecycle : BannerAdLifecycle
    {
        protected override void Show(AdPosition pos, AdSize size)
        {
            AdsInterop.ShowNativeBanner(pos, size);
        }

        protected override void Hide()
        {
            AdsInterop.HideNativeBanner();
        }
    }
}
