/*
 * Moves its own object toward Target on x and y after each frame's updates, leaving z alone, while
 * IsFollowTarget is set. SetPositionToTarget jumps straight there.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Camera Camera;
    public Transform Target;
    public bool IsFollowTarget;
    // Smoothing time: a small value follows the target at once.
    public float TimeZoom = 0.5f;

    public float OrthoSize
    {
        get { return Camera.orthographicSize; }
        set { Camera.orthographicSize = value; }
    }

    public void SetPositionToTarget()
    {
        if (Target == null)
            return;
        transform.position = new Vector3(Target.position.x, Target.position.y, transform.position.z);
    }

    void LateUpdate()
    {
        if (!IsFollowTarget || Target == null)
            return;
        // Eases by deltaTime / TimeZoom each frame; for example, 0.02 / 0.5 moves the camera 4% of
        // the remaining gap.
        float t = Mathf.Clamp01(Time.deltaTime / TimeZoom);
        Vector3 pos = transform.position;
        transform.position = new Vector3(Mathf.Lerp(pos.x, Target.position.x, t), Mathf.Lerp(pos.y, Target.position.y, t), pos.z);
    }
}
