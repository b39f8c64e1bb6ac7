using UnityEngine;

/// <summary>
/// A text that rises for one second and is then destroyed.
/// </summary>
public class FlyingText : MonoBehaviour
{
    public TextMesh TextMesh;

    void Awake()
    {
        if (TextMesh == null)
            TextMesh = GetComponent<TextMesh>();
    }

    void Start()
    {
        Destroy(gameObject, 1f);
    }

    void Update()
    {
        transform.position += Vector3.up * Time.deltaTime;
    }
}
