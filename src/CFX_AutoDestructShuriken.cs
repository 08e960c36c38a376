/*
 * Checks the attached particle system every 0.3 seconds after the object is enabled. Once neither
 * it nor its children are alive, it deactivates or destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoDestructShuriken : MonoBehaviour {
    public bool OnlyDeactivate;

    void OnEnable() {
        StartCoroutine( "CheckIfAlive");
    }

    IEnumerator CheckIfAlive () {
        while (true) {
            yield return new WaitForSeconds(0.3f);
            if (!GetComponent<ParticleSystem>().IsAlive(true)) {
                if (OnlyDeactivate){ gameObject.SetActive(false); }
                else{ Destroy(gameObject); }
                break;
            }
        }
    }
}
