using UnityEngine;

public class OrbitRotator : MonoBehaviour
{
    public float speed = 0.2f;

    // Update is called once per frame
    private void Update()
    {
        transform.Rotate(Vector3.forward * speed * Time.deltaTime);
    }
}
