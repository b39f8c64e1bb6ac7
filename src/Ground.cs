using UnityEngine;

/// <summary>
/// Marks an object as ground for the parts that touch it.
/// </summary>
public class Ground : MonoBehaviour
{
}
