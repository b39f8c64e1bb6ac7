/*
 * uGUI coin-pack button. It starts the purchase, hands its id and coins to IngameUI so that Update
 * there knows what to credit, and plays a short scale tween on each tap.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemInappCanvas : MonoBehaviour
{
    public int id;
    public string namesku;
    public long coins;
    public GameObject firstTimeicon;
    public IngameUI shopcoinScript;
    TweenScale tScale;
    void Start()
    {
        ShowFirstTime();
        // Fixed tween settings: 0.2 s up to 1.12 times scale, replayed from the start on every
        // tap.
        tScale = GetComponent<TweenScale>();
        tScale.duration = 0.2f;
        tScale.to = Vector3.one * 1.12f;
    }

    public void callpurchase()
    {Debug.Log("zz");
        PurchaseInappHandler.Instance.Purchase(namesku);
        shopcoinScript.savedID = id;
        shopcoinScript.savedCoin = coins;

        tScale.ResetToBeginning();
        tScale.PlayForward();
    }

    public void ShowFirstTime()
    {
        // id must be a valid index into the colon-separated list, or the indexing throws.
        int isfirsttime = int.Parse(PlayerData.doubleIAPFirstTime.Split(':')[id]);
        firstTimeicon.SetActive(isfirsttime == 1);
        firstTimeicon.transform.GetChild(1).GetComponent<Text>().text = LanguageData.FIRST_TIME[GameConfig.instance.LanguageIndex];
    }
}
