/*
 * Starts each star's animator after a random 0 to 20 second delay, so stars animate out of step.
 */
using UnityEngine;
using DG.Tweening;

public class StarExplosion : MonoBehaviour
{
    public Animator anim;
    void Awake()
    {
        anim.enabled = false;
        DOVirtual.DelayedCall(UnityEngine.Random.Range(0f, 20f), () => {
            if (this!= null && gameObject.activeInHierarchy)
            {
                anim.enabled = true;
            }
        });
    }

    void OnDestroy()
    {
        // KillAll stops every DOTween tween, not just this object's.
        DOTween.KillAll(false);
    }
}
