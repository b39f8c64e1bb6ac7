/*
 * A map instance that, when shown, replaces all coins with new random ones and registers its child
 * prop places. Each place's prop is recorded into, or restored from, the controller's
 * listPlacedProps. GameplayController calls ShowMap after Instantiate and RePlaceProps on every
 * prepare, and shows or hides the places around prop editing.
 */
using UnityEngine;
using System.Collections.Generic;

public class Map : MonoBehaviour {

    public int MapID;
    public Vector3 centerMap = new Vector3(0f, 0f, 0f);
    public Vector2 mapBound;
    public Transform groupPlacer;
    List<Transform> listCoinPlacer;
    public GameObject coinMapPrefab;
    public Vector3 centerMapOverview = new Vector3(0f, 0f, 0f);

    public float PropCameraOrtho = 50f;
    private List<PropPlace> _listPlace = new List<PropPlace>();
    public float OverviewCameraOrtho = 50;

    private void Awake()
    {
      
      
    }

    public int ShowMap(bool isNew) {
        gameObject.SetActive(true);

        // Destroys every CoinMap in the scene, not only the ones on this map.
        CoinMap[] coins = FindObjectsOfType<CoinMap>();
        foreach (var coin in coins) {
            Destroy(coin.gameObject);
        }

        listCoinPlacer = new List<Transform>();
        for (int i = 0; i < groupPlacer.childCount; i++) {
            listCoinPlacer.Add(groupPlacer.GetChild(i));
        }
        PlaceCoin();


        _listPlace.Clear();
        // Only direct children with a PropPlace count. orderInMap is their index in
        // listPlacedProps.
        for (int i = 0; i < transform.childCount; i++) {
            var pPlace = transform.GetChild(i).GetComponent<PropPlace>();
            if (pPlace != null) {
                pPlace.orderInMap = _listPlace.Count;
                _listPlace.Add(pPlace);
                if (isNew) {
                    GameplayController.instance.listPlacedProps.Add(pPlace.CurrentProp);
                } else {
                    // Restores the prop by index, so listPlacedProps needs an entry for each
                    // place.
                    pPlace.CurrentProp = GameplayController.instance.listPlacedProps[pPlace.orderInMap];
                    pPlace.ResetProp();
                }
            }
        }
        return _listPlace.Count;
    }

    public void RePlaceProps() {
        for (int i = 0; i < _listPlace.Count; i++) {
            var pPlace = _listPlace[i];
            if (pPlace.CurrentProp != null) {
                var id = pPlace.CurrentProp.propID;
                // Looks the prop up again by ID in the controller's ListProps.
                pPlace.PlaceProp(GameplayController.instance.GetProps(id));
            }
        }
    }

    #region PROPS

    /// <summary>
    /// Shows the prop place.
    /// </summary>
    public void ShowPropPlace() {
        for (int i = 0; i < _listPlace.Count; i++) {
            _listPlace[i].Show();
        }
    }

    /// <summary>
    /// Hides the prop place.
    /// </summary>
    public void HidePropPlace() {
        for (int i = 0; i < _listPlace.Count; i++) {
            _listPlace[i].Hide();
        }
    }


    #endregion


 
    private void PlaceCoin()
    {
        Debug.Log("place coin");
        // The integer upper bound is exclusive, so this gives 1 to 5 coins.
        int coinCount = Random.Range(1, 6);

        for(int i = 0; i < coinCount; i++)
        {
            Transform t = listCoinPlacer[Random.Range(0, listCoinPlacer.Count)];
            Instantiate(coinMapPrefab, t.position, Quaternion.identity);
            // A used spot is removed, so no spot gets two coins.
            listCoinPlacer.Remove(t);
        }
    }
}
