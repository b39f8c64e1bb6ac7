/*
 * Coin-pack shop button that starts a store purchase by SKU and records its id and coin amount on
 * a ShopCoins script; its first-time icon shows while the id's entry in
 * PlayerData.doubleIAPFirstTime is 1.
 */
using UnityEngine;

public class ItemInapp : MonoBehaviour
{
    public int id;
    public string namesku;
    public long coins;
    public GameObject firstTimeicon;
    public ShopCoins shopcoinScript;
    void Start()
    {
        ShowFirstTime();
    }
    public void callpurchase()
    {
        PurchaseInappHandler.Instance.Purchase(namesku);
        shopcoinScript.savedID = id;
        shopcoinScript.savedCoin = coins;
    }

    public void ShowFirstTime()
    {
        int isfirsttime = int.Parse(PlayerData.doubleIAPFirstTime.Split(':')[id]);
        firstTimeicon.SetActive(isfirsttime == 1);
        firstTimeicon.transform.GetChild(1).GetComponent<UILabel>().text = LanguageData.FIRST_TIME[GameConfig.instance.LanguageIndex];
    }
}
