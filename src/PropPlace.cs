using UnityEngine;

/// <summary>
/// A spot on the map where a prop can be put. Its marker is shown while props are being placed,
/// and a tap on the shown marker opens the prop list for this place.
/// </summary>
public class PropPlace : MonoBehaviour
{
    public int orderInMap;
    // The prop prefab placed here, or null.
    public Props CurrentProp;
    public GameObject marker;

    private Props _spawned;

    void Awake()
    {
        Hide();
    }

    public void Show()
    {
        marker.SetActive(true);
    }

    public void Hide()
    {
        marker.SetActive(false);
    }

    /// <summary>
    /// Replaces the prop here with a new instance of the prefab (null clears it). The choice is kept
    /// in GameplayController.listPlacedProps so a retry places it again.
    /// </summary>
    public void PlaceProp(Props prefab)
    {
        if (_spawned != null)
            Destroy(_spawned.gameObject);
        _spawned = null;
        CurrentProp = prefab;
        if (prefab != null)
        {
            _spawned = Instantiate(prefab, transform.position, Quaternion.identity);
            _spawned.transform.SetParent(transform);
        }
        GameplayController.instance.listPlacedProps[orderInMap] = prefab;
    }

    public void ResetProp()
    {
        PlaceProp(CurrentProp);
    }

    void OnMouseDown()
    {
        if (marker.activeSelf)
            GameplayController.instance.propsUI.ShowList(this);
    }
}
