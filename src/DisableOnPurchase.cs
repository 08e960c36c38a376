using UnityEngine;

public class DisableOnPurchase : MonoBehaviour {

	void OnEnable ()
    {
        // Follows changes while enabled, then sets the state at once; a deactivation unsubscribes.
        ManagerGoogle.OnAdsEnabled += EnableObj;
        EnableObj(ManagerGoogle.IsAdmobEnabled());
    }

    void OnDisable()
    {
        ManagerGoogle.OnAdsEnabled -= EnableObj;
    }

    void EnableObj( bool param )
    {
        gameObject.SetActive( param );
    }
}
