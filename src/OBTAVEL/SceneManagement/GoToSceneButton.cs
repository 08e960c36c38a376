/*
 * On click, loads the scene named after the chosen Scenes enum value through
 * SceneLoaderBase.SwitchToScene.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

namespace OBTAVEL.SceneManagement
{
    [DisallowMultipleComponent]
    [AddComponentMenu("Miscellaneous/Go To Scene Button")]
    public class GoToSceneButton : PointerClickBase
    {
        public Scenes target;

        public override void Click(PointerEventData eventData = null)
        {
            SceneLoaderBase.SwitchToScene(target.ToString());
        }
    }
}
