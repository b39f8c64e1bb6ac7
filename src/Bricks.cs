/*
 * Plays the brick sound at full volume when this brick hits anything that is not another brick.
 */
using UnityEngine;

public class Bricks : MonoBehaviour
{
    public RandomAudio brickSound;
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.GetComponent<Bricks>() == null)
        {
            brickSound.Play(1f);
        }
    }
}
