using UnityEngine;

public class DisableOnPurchase : MonoBehaviour {

	void OnEnable ()
    {
        // Sets the state at once, then follows later changes while enabled.
        EnableObj(ManagerGoogle.IsAdmobEnabled());
        ManagerGoogle.OnAdsEnabled += EnableObj;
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
