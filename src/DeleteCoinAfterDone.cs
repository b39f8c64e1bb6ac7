/*
 * Credits ten coins, refreshes the coin display, then destroys this object.
 */
using UnityEngine;

public class DeleteCoinAfterDone : MonoBehaviour
{
    public void OnDoneTween()
    {
        PlayerData.Coin += 10;
        GameplayController.instance.gameUI.ShowCoin();
        Destroy(gameObject);
    }
}
