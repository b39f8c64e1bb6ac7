using UnityEngine;

public class CoinMap : MonoBehaviour
{
    // Destroy waits for the frame's end, so a second collider in the same step must not take it again.
    bool taken;
    void Start()
    {
        
    }
    void OnTriggerEnter(Collider other)
    {
        // Colliders parented under a vehicle part, such as wheels, also count as a hit.
        if (!taken && (other.gameObject.GetComponent<StickmanPart>() || other.gameObject.GetComponent<VehiclePart>() != null || (other.transform.parent != null && other.transform.parent.GetComponent<VehiclePart>() != null)))
        {
            taken = true;
            Vector3 screenPos = GameplayController.instance.Camera.Camera.WorldToScreenPoint(transform.position);   // convert world space to screen space
            // On 1920x1080, the screen centre (960,540) becomes (0,0).
            screenPos -= new Vector3 (Screen.width * 0.5f, Screen.height * 0.5f);   // convert to local
            screenPos.z = 0;
            GameplayController.instance.gameUI.ShowCoinEatOnMap(screenPos);
            Destroy(gameObject);
        }
    }
}
