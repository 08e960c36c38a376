/*
 * Uniformly scales the object so its renderer's world width matches GetScreen.width.
 */
using UnityEngine;
using OBTAVEL;

public class ScaleToScreenSize : MonoBehaviour {

    // Use this for initialization
    void Start () {
	    Renderer rend = GetComponent<Renderer>();

        if (rend != null)
        {
            float scaleRatio = GetScreen.width/ rend.bounds.size.x;
            transform.localScale *= scaleRatio;
        }
    }
}
