using OBTAVEL;
using OBTAVEL.Audio;
using OBTAVEL.IAP;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The MainMenu scene: the menu music, the Play button, the sound and vibration toggles, the
    /// remove-ads button with its label, the restore and more-games buttons, Escape, and the
    /// loading bar of the switch out.
    /// </summary>
    public static class MainMenuScene
    {
        public static void Build()
        {
            Make.Camera();
            Make.Obj("MainMenu").AddComponent<MainMenuController>();
            Transform canvas = Make.UI("Canvas").transform;

            GameObject play = Button("Play", canvas, 0, 0);
            play.AddComponent<GoToSceneButton>().target = Scenes.Map;
            play.AddComponent<ButtonClickSound>();

            Toggle("Sounds", canvas, -7, 4, AudioToggle.Toggles.Sounds);
            Toggle("Music", canvas, -6, 4, AudioToggle.Toggles.Music);
            Toggle("Vibro", canvas, -5, 4, AudioToggle.Toggles.Vibro);

            // PurchaseButton sells SKU_ADMOB unless told otherwise.
            Button("RemoveAds", canvas, 7, 4).AddComponent<PurchaseButton>();
            GameObject label = Make.UI("RemoveAdsLabel", canvas, 7, 3.2f);
            label.AddComponent<Text>().text = "No ads";
            label.AddComponent<DisableOnPurchase>();
            Button("Restore", canvas, 6, 4).AddComponent<RestorePurchaseButton>();
            Button("MoreGames", canvas, 7, -4).AddComponent<OpenURL>().URL = "https://www.kidsapps.example/more-games";

            // Back on the menu leaves the game: the studio's more-games box shows first.
            Make.Obj("Back").AddComponent<SwitchBackToScene>().target_scene = Scenes.HomeADSBox;

            // The switch out keeps this scene until its load is done, so the bar here sees it all.
            GameObject loading = Make.UI("LoadingIndicator", canvas, 0, -2);
            Image bar = loading.AddComponent<Image>();
            bar.type = Image.Type.Filled;
            loading.AddComponent<LoadingIndicator>();
        }

        /// <summary>
        /// A UI button with its image.
        /// </summary>
        public static GameObject Button(string name, Transform parent, float x, float y)
        {
            GameObject go = Make.UI(name, parent, x, y);
            go.AddComponent<Image>().sprite = Make.Sprite(name + "Button");
            return go;
        }

        static void Toggle(string name, Transform parent, float x, float y, AudioToggle.Toggles type)
        {
            GameObject go = Button(name, parent, x, y);
            AudioToggle toggle = go.AddComponent<AudioToggle>();
            toggle.ToggleType = type;
        }
    }
}
