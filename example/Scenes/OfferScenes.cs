using OBTAVEL;
using OBTAVEL.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The three offer scenes: a picture and a close button. Leaving an offer's scene closes the
    /// offer and goes on to the scene first asked for, whatever the button names; the button's own
    /// target counts only when the scene was reached without its offer.
    /// </summary>
    public static class OfferScenes
    {
        public static void BuildPurchaseMeNew()
        {
            Build("PurchaseMeNew", Scenes.MainMenu);
        }

        public static void BuildRateMeScene()
        {
            Build("RateMe", Scenes.Map);
        }

        public static void BuildHomeADSBox()
        {
            Build("HomeAds", Scenes.MainMenu);
        }

        static void Build(string picture, Scenes back)
        {
            Make.Camera();
            Transform canvas = Make.UI("Canvas").transform;
            Make.UI(picture, canvas).AddComponent<Image>().sprite = Make.Sprite(picture, 8, 6);

            GameObject close = MainMenuScene.Button("Close", canvas, 4, 3);
            close.AddComponent<GoToSceneButton>().target = back;
            close.AddComponent<ButtonClickSound>();
        }
    }
}
