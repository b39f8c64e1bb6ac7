using UnityEngine;

public class CloudGene : MonoBehaviour
{
    /// <summary>
    /// Scatters the children within center ± bound on x and y, keeping each child's z.
    /// </summary>
    public void RePosition(Vector3 center, Vector2 bound)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform cloud = transform.GetChild(i);
            cloud.position = new Vector3(center.x + Random.Range(-bound.x, bound.x), center.y + Random.Range(-bound.y, bound.y), cloud.position.z);
        }
    }
}
