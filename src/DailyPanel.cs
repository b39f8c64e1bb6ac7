/*
 * Shows the daily bonus at most once per day. Start hides the panel when the stored date is today
 * or later, and otherwise marks the current day. CollectBonus pays the reward and stores today
 * with the next stage.
 */
using UnityEngine;
using System;

/// <summary>
/// The daily bonus panel that holds the ItemBonus items.
/// </summary>
public class DailyPanel : MonoBehaviour
{
    public ItemBonus[] listItem;
    public MenuGame mnGame;

    private int[] rewardDay = { 100, 200, 300, 400, 500, 600, 700 };
    private OnlineStage dStage;
    private int today;

    void Start()
    {
        DateTime d = new DateTime(DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day);
        dStage = new OnlineStage(PlayerData.CurrentDailyBonus);

        if (dStage.onlineDay >= d)
        {
            gameObject.SetActive(false);
            return;
        }
        // The stage wraps over the seven rewards; for example, stage 9 gives index 2 and 300
        // coins.
        today = dStage.stage % rewardDay.Length;
        for (int i = 0; i < listItem.Length; i++)
        {
            listItem[i].ShowItem(rewardDay[i], i, today);
        }
    }

    public void CollectBonus()
    {
        PlayerData.Coin += rewardDay[today];
        PlayerData.CurrentDailyBonus = new OnlineStage(DateTime.Today, dStage.stage + 1).ToString();
        mnGame.ShowCoin();
        gameObject.SetActive(false);
    }
}
