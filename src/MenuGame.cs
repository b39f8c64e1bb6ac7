/*
 * Writes PlayerData.Coin into the menu's coin label at Start and whenever ShowCoin is called.
 */
using UnityEngine;

public class MenuGame : MonoBehaviour
{
    public UILabel cointextmenu;

    void Start()
    {
        ShowCoin();
    }

    public void ShowCoin()
    {
        cointextmenu.text = PlayerData.Coin.ToString();
    }
}
