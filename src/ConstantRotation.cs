using UnityEngine;

/// <summary>
/// Spins the object continuously around its own Z axis.
/// </summary>
public class ConstantRotation : MonoBehaviour
{
    [Header("Settings")]
    public float rotationSpeed = 50f; // Adjust this to make it spin faster or slower

    void Update()
    {
        // We use the Z-axis (Space.Self) to make it spin like a wheel
        transform.Rotate(0, 0, rotationSpeed * Time.deltaTime);
    }
}
