/*
 * Spins the object around its z axis at a random rate of 5 to 130 degrees per second, chosen once
 * in Start.
 */
using UnityEngine;

public class ObstaclePlanet : MonoBehaviour
{
    private float rotationRate;

    private void Start() {
        SetRotation();
    }

    private void SetRotation() {
        rotationRate = Random.Range(5f, 130f);
    }

    private void Update() {
        transform.eulerAngles += (Vector3.forward * rotationRate * Time.deltaTime);
    }
}
