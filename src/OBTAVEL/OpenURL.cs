/*
 * Passes the component's URL string to Application.OpenURL each time the click base reports a
 * click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace OBTAVEL
{
    [DisallowMultipleComponent]
    [AddComponentMenu("UI/OBTAVEL/Open URL Button")]
    public class OpenURL : PointerClickBase
    {
        public string URL = "http://www.kidsapps.example/";

        public override void Click(PointerEventData eventData = null)
        {
            Application.OpenURL(URL);
        }
    }
}
