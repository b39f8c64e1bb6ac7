/*
 * Coin shop panel that receives purchase callbacks. OnEnable registers this object with
 * PurchaseInappHandler. onSuccessPurchase only raises a flag, and the next Update applies the
 * award. The award uses savedCoin and savedID: a colon-separated PlayerData string records, per
 * item, whether its first purchase is doubled. After the award, that slot is cleared and the item
 * labels are refreshed.
 */
using listener;

public class ShopCoins : UnityEngine.MonoBehaviour, shopcoinsListener
{
    private bool issuccesspurchase;
    public int savedID;
    public long savedCoin;
    public ItemInapp[] listInAppItem;

    private void Start()
    {
        issuccesspurchase = false;
        UpdateListInAppItem();
    }

    private void OnEnable()
    {
        PurchaseInappHandler.Instance.setShopcoinListner(this);
        FindObjectOfType<MenuGame>().ShowCoin();
    }

    public void callclose()
    {
        FindObjectOfType<MenuGame>().ShowCoin();
        gameObject.SetActive(false);
    }

    private void Update()
    {
        // The flag is cleared first, so each callback adds coins in exactly one frame.
        if (issuccesspurchase)
        {
            issuccesspurchase = false;
            // The slot value at savedID decides doubling. For example, with "1:1:0", savedID 1 and
            // savedCoin 500, the player gets 1000 coins, and the string then becomes "1:0:0".
            if (int.Parse(PlayerData.doubleIAPFirstTime.Split(':')[savedID]) == 1)
            {
                PlayerData.Coin += savedCoin * 2L;
            }
            else
            {
                PlayerData.Coin += savedCoin;
                FindObjectOfType<MenuGame>().ShowCoin();
            }
            FindObjectOfType<MenuGame>().ShowCoin();
            UpdateSavedPrefData();
            UpdateListInAppItem();
        }
    }

    public void onSuccessPurchase()
    {
        UnityEngine.Debug.Log("onSuccessPurchase");
        issuccesspurchase = true;
    }

    private void UpdateListInAppItem()
    {
        foreach (ItemInapp item in listInAppItem)
        {
            item.ShowFirstTime();
        }
    }

    private void UpdateSavedPrefData()
    {
        // Only the entry at savedID is overwritten with "0". The other slots and the separator are
        // rebuilt unchanged.
        string[] lstdouble = PlayerData.doubleIAPFirstTime.Split(':');
        lstdouble[savedID] = "0";
        PlayerData.doubleIAPFirstTime = string.Join(":", lstdouble);
    }
}
