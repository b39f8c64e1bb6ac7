/*
 * Swings the object back and forth about z, between -zAmount and +zAmount degrees, with an iTween
 * ping-pong rotation.
 */
using UnityEngine;
using System.Collections;

public class Pendulum : MonoBehaviour
{
    public float Time = 2.0f;
    public float zAmount = 30;
    void Awake()
    {
        // Starting at one extreme lets the tween sweep the full arc; Time is the seconds for each
        // one-way swing.
        transform.localEulerAngles = new Vector3(0, 0, -zAmount);
        Hashtable hash = new Hashtable();
        hash.Add("rotation", new Vector3(0, 0, zAmount));
        hash.Add("time", Time);
        hash.Add("easetype", iTween.EaseType.easeInOutQuad);
        hash.Add("looptype", iTween.LoopType.pingPong);
        iTween.RotateTo(gameObject, hash);
    }
}
