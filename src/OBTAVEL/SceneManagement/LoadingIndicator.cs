/*
 * Shows scene loading progress as the fill of the Image on the same object. Each enable resets the
 * fill to empty, and SceneLoaderBase progress events then set it until the component is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace OBTAVEL.SceneManagement
{
    [RequireComponent(typeof(Image))]
    public class LoadingIndicator : MonoBehaviour
    {
        Image indicator;

        void Awake()
        {
            indicator = GetComponent<Image>();
        }

        void UpdateIndicator(float progress)
        {
            indicator.fillAmount = progress;
        }

        void OnEnable()
        {
            UpdateIndicator(0f);
            SceneLoaderBase.OnLoadProgressChange += UpdateIndicator;
        }

        void OnDisable()
        {
            SceneLoaderBase.OnLoadProgressChange -= UpdateIndicator;
        }
    }
}
