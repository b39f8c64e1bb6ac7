/*
 * On hitting anything but a stickman part, the ball keeps only its sideways speed and gets an
 * upward impulse.
 */
using UnityEngine;

public class FitBallBouncy : MonoBehaviour
{
    private float _bounceForce = 250f;

    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.GetComponent<StickmanPart>()) return;

        var body = GetComponent<Rigidbody>();

        body.velocity = new Vector3(body.velocity.x, 0, 0);
        GetComponent<Rigidbody>().AddForce(Vector3.up * _bounceForce, ForceMode.Impulse);
    }
}
