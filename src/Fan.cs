/*
 * Spins the object about its local z axis at RotateSpeed degrees per second.
 */
using UnityEngine;

public class Fan : MonoBehaviour
{
    public float RotateSpeed = 200;
    void Update()
    {
        transform.Rotate(0, 0, RotateSpeed * Time.deltaTime);
    }
}
