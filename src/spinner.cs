using UnityEngine;

public class spinner : MonoBehaviour
{
    public Vector3 rotation;
    public float rotationSpeed;

    // Update is called once per frame
    private void Update()
    {
        // Multiplying by deltaTime makes rotationSpeed a per-second rate that does not depend on
        // frame rate.
        transform.Rotate(rotation * rotationSpeed * Time.deltaTime);
    }
}
