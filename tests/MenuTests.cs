/*
 * Drives the main menu scene through host commands and checks the coin balance, the coin shop's
 * first-time doubled packs, the online-time reward ladder and the daily bonus. The reward and
 * bonus progress is kept as a day:month:year:stage string, which Today builds so that tests can
 * both seed it and compare it. Several tests call Engine.Reset and Scenes.Register and then load
 * again to reopen the menu within one test, with the saved values still in place.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Builds today's saved-stage string with unpadded day, month and year and the stage last, the
    /// same form the online reward and the daily bonus are compared against.
    /// </summary>
    static string Today(int stage) => DateTime.Today.Day + ":" + DateTime.Today.Month + ":" + DateTime.Today.Year + ":" + stage;

    /// <summary>
    /// A stage counts as reached when its item's tick object is active.
    /// </summary>
    static bool Ticked(int item) => Find<OnlineItem>("OnlineItem" + item).tick.activeSelf;

    /// <summary>
    /// Reads a UILabel; the base Text helper only finds UI.Text objects.
    /// </summary>
    static string Label(string name) => Find<UILabel>(name).text;

    [Fact]
    public void MenuShowsTheBalance()
    {
        PlayerData.Coin = 750;
        Assert.Contains("MenuCoins: 750", Load("MenuGame"));
        NoErrors();
    }

    [Fact]
    public void CoinShopSellsPacksDoubledTheFirstTime()
    {
        Load("MenuGame");
        // The balance is set after loading, so opening the shop must read it afresh, as the next
        // assert checks.
        PlayerData.Coin = 40;
        var shop = Do("tap ShopCoins");
        Assert.Contains("MenuCoins: 40", shop);
        Assert.Contains("Pack0FirstTime: First time x2", shop);
        Assert.Contains("Pack2FirstTime: First time x2", shop);

        // Purchases are declined until PayPurchases(true), so the balance stays at 40 and the
        // store logs the decline.
        Do("tap Pack0", "wait 0.1");
        Assert.Equal(40, PlayerData.Coin);
        Assert.Contains("Purchase failed: coins_500 PaymentDeclined", Logs);

        FakeStore.PayPurchases(true);
        // The first coins_500 purchase is doubled: 40 + 1000 = 1040, and only Pack0 loses its
        // first-time badge.
        Assert.Contains("MenuCoins: 1040", Do("tap Pack0"));
        Assert.False(Shown("Pack0FirstTime"));
        Assert.True(Shown("Pack1FirstTime"));
        // Pack0 now pays a plain 500, while Pack1's first purchase still pays its doubled 2400.
        Do("tap Pack0", "tap Pack1");
        Assert.Equal(1040 + 500 + 2400, PlayerData.Coin);

        // The balance is changed behind the UI; closing the shop redraws the menu with 7.
        PlayerData.Coin = 7;
        Assert.Contains("MenuCoins: 7", Do("tap callclose"));
        Assert.False(Shown("ShopCoinsPanel"));
        NoErrors();
    }

    [Fact]
    public void OnlineRewardOffersTheFirstStageAfterTenMinutes()
    {
        Load("MenuGame");
        var shown = Do("tap ShowDiaglog");
        Assert.Contains("OnlinePrize6: 1300", shown);
        Assert.Contains("OnlineTime6: 60:00", shown);
        Assert.False(Shown("Collect"));
        Do("tap Hide");
        Assert.False(Shown("OnlineDialog"));

        // After 601 seconds the first stage is reached: Ting shows, Collect appears, and only item
        // 1 is ticked.
        Do("wait 601");
        Assert.Equal("10:00", Label("OnlineMinutesOut") + ":" + Label("OnlineSecondsOut"));
        Assert.True(Shown("Ting"));
        Do("tap ShowDiaglog");
        Assert.True(Shown("Collect"));
        Assert.True(Ticked(1));
        Assert.False(Ticked(2));

        // Stage 1 pays 100 and saves today at stage 1; another 601 seconds reaches stage 2, which
        // adds 200 for 300.
        Assert.Contains("OnlineCoins: 100", Do("tap Collect"));
        Assert.Equal(100, PlayerData.Coin);
        Assert.Equal(Today(1), PlayerPrefs.GetString("OnlineReward"));
        Assert.False(Shown("Collect"));
        Assert.False(Shown("Ting"));
        Do("wait 601", "tap Collect");
        Assert.Equal(300, PlayerData.Coin);
        NoErrors();
    }

    [Fact]
    public void OnlineRewardGoesOnFromTodaysStageAndStartsANewDayAtZero()
    {
        // Seeding today at stage 2 makes the clock resume at 20 minutes, with nothing left to
        // collect.
        PlayerPrefs.SetString("OnlineReward", Today(2));
        Load("MenuGame");
        Assert.Equal("20", Label("OnlineMinutesOut"));
        Do("tap ShowDiaglog");
        Assert.True(Ticked(2));
        Assert.False(Ticked(3));
        Assert.False(Shown("Collect"));

        Engine.Reset();
        Scenes.Register();
        var d = DateTime.Today.AddDays(-1);
        // A string from yesterday, even at the last stage, is replaced by today at stage 0 and the
        // clock restarts at 00.
        PlayerPrefs.SetString("OnlineReward", d.Day + ":" + d.Month + ":" + d.Year + ":6");
        Load("MenuGame");
        Assert.Equal(Today(0), PlayerPrefs.GetString("OnlineReward"));
        Assert.Equal("00", Label("OnlineMinutesOut"));
    }

    // Time played before a collect counts once when the menu is opened again.
    [Fact]
    public void OnlineTimeDoesNotJumpWhenComingBackToTheMenu()
    {
        Load("MenuGame");
        Do("wait 601", "tap ShowDiaglog", "tap Collect", "tap Play", "wait 1", "tap PauseGame", "tap ToMenu", "wait 1");
        Assert.Equal("10", Label("OnlineMinutesOut"));
    }

    [Fact]
    public void DailyBonusPaysOnceADayAndGoesOnFromTheSavedStage()
    {
        var first = Load("MenuGame");
        Assert.Contains("Day1Label: Today", first);
        Assert.Contains("Day2Label: Day 2", first);
        // With no saved bonus, day 1 is today; collecting pays 100 and closes the panel.
        Assert.Contains("MenuCoins: 100", Do("tap CollectBonus"));
        Assert.False(Shown("DailyPanel"));

        Engine.Reset();
        Scenes.Register();
        Load("MenuGame");
        Assert.False(Shown("DailyPanel"));

        Engine.Reset();
        Scenes.Register();
        var d = DateTime.Today.AddDays(-1);
        // A bonus saved yesterday at stage 2 makes day 3 today with days 1 and 2 ticked;
        // collecting leaves 400 coins and saves today at stage 3.
        PlayerData.CurrentDailyBonus = d.Day + ":" + d.Month + ":" + d.Year + ":2";
        Assert.Contains("Day3Label: Today", Load("MenuGame"));
        Assert.Equal(new[] { true, true, false, false, false, false, false },
            Enumerable.Range(1, 7).Select(i => Find<ItemBonus>("Day" + i).tick.activeSelf));
        Do("tap CollectBonus");
        Assert.Equal(400, PlayerData.Coin);
        Assert.Equal(Today(3), PlayerData.CurrentDailyBonus);
        NoErrors();
    }
}
