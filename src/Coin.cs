/*
 * Each enabled coin listens to the rocket's coin-collect event and reacts only when its own game
 * object is passed. It then plays a sound, flies to the rocket while shrinking to nothing, and
 * hides. Activate shows a coin on only some calls.
 */
using UnityEngine;
using DG.Tweening;

public class Coin : MonoBehaviour {
    BoxCollider2D thisCollider;

    void Awake()
    {
        thisCollider = GetComponent<BoxCollider2D>();
    }

    void OnEnable()
    {
        RocketController.CollectCoinEvent += Collect;
    }

    void OnDisable()
    {
        RocketController.CollectCoinEvent -= Collect;
    }

    void OnDestroy()
    {
        RocketController.CollectCoinEvent -= Collect;
    }

    public void Activate()
    {
        // The int overload of Random.Range excludes 20, so only 13 to 19 pass: 7 of 20 outcomes,
        // about 35% of calls.
        if(Random.Range( 0 , 20 ) > 12 )
        {
            this.thisCollider.enabled = true;
            gameObject.SetActive(true);
        }
    }

    void DeActivate()
    {
        OBTAVEL.AudioController.PlaySound( "CoinCollect" , OBTAVEL.StreamGroup.FX );
        thisCollider.enabled = false;
        transform.DOMove(RocketController.Instance.rocket.transform.position , 0.3f);
        // Scale is reset to one before hiding so the next Activate shows the coin at full size.
        transform.DOScale(Vector3.zero , 0.3f).OnComplete(() => { transform.localScale = Vector3.one; gameObject.SetActive(false); } );
    }

    void Collect( GameObject obj )
    {
        if( obj == this.gameObject ) DeActivate();
    }
}
