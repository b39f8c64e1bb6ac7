/*
 * Tests of the game's extras: each loads the game, drives it through text commands passed to Do
 * ("tap" a named object, "wait" seconds, "key" a key) and launches, then checks coins in
 * PlayerData, which objects are shown, label texts and log lines. They cover coin packs bought
 * through the fake store, the rewarded-ad spin, coins picked up on the map, interstitial timing
 * set by a remote config file, the rate dialog, and pause, overview and menu buttons.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class ExtrasTests : GameTest
{
    /// <summary>
    /// Interstitials are counted by their log line, so a test compares the count before and after
    /// each retry.
    /// </summary>
    int Interstitials => Logs.Count(l => l == "Interstitial shown");

    // Launches with a short hold and waits for the end panel.
    void PlayRound()
    {
        Launch(0.02f);
        // Up to 40 waits of half a second, 20 seconds in all, for the round to end.
        for (int i = 0; i < 40 && !Shown("PanelEnd"); i++)
            Do("wait 0.5");
        Assert.True(Shown("PanelEnd"));
    }

    void LaunchAndRetry()
    {
        Launch(0.02f);
        // Each call is one launch plus one retry, and so one chance for an interstitial to show.
        Do("tap OnClickResetPowerbar");
    }

    [Fact]
    public void CoinShopPurchaseStaysUnpaid()
    {
        Load();
        var screen = Do("tap ShopCoins");
        Assert.Contains("Pack1Coins: 1200 coins", screen);
        Assert.Contains("Pack1FirstTime: First time x2", screen);
        Do("tap Pack1", "wait 0.3");
        Assert.Contains("Billing stand-in: coins_1200 not paid", Logs);
        Assert.Equal(0, PlayerData.Coin);
        Assert.Equal("0", Text("Coins"));
        Assert.True(Shown("Pack1FirstTime"));
        NoErrors();
    }

    [Fact]
    public void PaidPurchaseDoublesFirstTimeAndClearsThatBadge()
    {
        // Makes the fake store pay every purchase from here on instead of declining it.
        FakeStore.PayPurchases(true);
        Load();
        Do("tap ShopCoins", "tap Pack1");
        // The first purchase of pack 1 pays its 1200 coins twice, 2400, and clears only that
        // pack's first-time badge.
        Assert.Equal(2400, PlayerData.Coin);
        Assert.Equal("2400", Text("Coins"));
        Assert.False(Shown("Pack1FirstTime"));
        Assert.True(Shown("Pack0FirstTime") && Shown("Pack2FirstTime"));
        // Pack 1 again pays 1200 once, 3600 in all; pack 0 then adds 1000, 4600.
        Do("tap Pack1");
        Assert.Equal(3600, PlayerData.Coin);
        Do("tap Pack0");
        Assert.Equal(4600, PlayerData.Coin);
        // doubleIAPFirstTime keeps the first-time state per pack, separated by colons.
        Assert.StartsWith("0:0:1:", PlayerData.doubleIAPFirstTime);
        NoErrors();
    }

    [Fact]
    public void WatchAdsSpinsTwoSecondsAndPaysTheDigits()
    {
        Load();
        Do("tap ShowWatchAds", "tap WatchAds");
        Assert.Contains("Unity Ads: showing rewarded ad", Logs);
        // 1.9 s in, nothing is paid yet; by 2.1 s the reward is paid and the three digit labels
        // spell it.
        Do("wait 1.9");
        Assert.Equal(0, PlayerData.Coin);
        Do("wait 0.2");
        long reward = PlayerData.Coin;
        Assert.InRange(reward, 100, 998);
        Assert.Equal(reward.ToString(), Text("Digit1") + Text("Digit2") + Text("Digit3"));
        Assert.Equal(reward.ToString(), Text("Coins"));
        Do("wait 1");
        Assert.Equal(reward, PlayerData.Coin);
        NoErrors();
    }

    [Fact]
    public void MapCoinsFlyToTheCounterAndPayTenEach()
    {
        Load();
        int placed = Object.FindObjectsOfType<CoinMap>().Length;
        Launch(0.25f);
        // Up to 300 steps of 0.02 s, 6 s in all, until the first picked-up coin spawns its flying
        // CoinEat copy.
        for (int i = 0; i < 300 && Find<TweenPosition>("CoinEat(Clone)") == null; i++)
            Do("wait 0.02");
        Assert.NotNull(Find<TweenPosition>("CoinEat(Clone)"));
        Assert.Equal(placed - 1, Object.FindObjectsOfType<CoinMap>().Length);
        // The map coin is removed at once, but its 10 coins are paid only after the fly, within
        // 0.6 s.
        Assert.Equal(0, PlayerData.Coin);
        Do("wait 0.6");
        Assert.Equal(10, PlayerData.Coin);
        Do("wait 5");
        int taken = placed - Object.FindObjectsOfType<CoinMap>().Length;
        // Each coin taken pays exactly 10, and no flying copy is left after 5 s.
        Assert.Equal(10 * taken, PlayerData.Coin);
        Assert.Null(Find<TweenPosition>("CoinEat(Clone)"));
        NoErrors();
    }

    [Fact]
    public void CoinTouchedByManyPartsAtOncePaysOnce()
    {
        Load();
        var coins = Object.FindObjectsOfType<CoinMap>();
        // Only one coin is kept, placed on spine3, so several body parts touch it together at
        // launch.
        foreach (var c in coins.Skip(1))
            Object.Destroy(c.gameObject);
        coins[0].transform.position = Find<Transform>("spine3").position;
        Launch(0.02f);
        Assert.Empty(Object.FindObjectsOfType<CoinMap>());
        Do("wait 1");
        // The coin is gone right after launch yet pays 10 only once.
        Assert.Equal(10, PlayerData.Coin);
        NoErrors();
    }

    [Fact]
    public void RetryShowsAnInterstitialOncePerRemoteAdDuration()
    {
        string config = Path.GetTempFileName();
        // Points the remote config at a temp file that sets the ad duration to 5 seconds.
        File.WriteAllText(config, "adduration=5\n");
        System.Environment.SetEnvironmentVariable("REMOTE_CONFIG", config);
        Load();
        LaunchAndRetry();
        // The first retry shows no interstitial; after 5 s the next one does, and a retry right
        // after that does not.
        Assert.Equal(0, Interstitials);
        Do("wait 5");
        LaunchAndRetry();
        Assert.Equal(1, Interstitials);
        LaunchAndRetry();
        Assert.Equal(1, Interstitials);
        NoErrors();
    }

    [Fact]
    public void DefaultAdDurationIsSixtySecondsAndBannerActsWhenLoaded()
    {
        Load();
        Assert.Equal(new[] { "Banner loaded", "Banner hidden" }, Logs.Where(l => l.StartsWith("Banner")));
        ShowAdmob.Instance.showBanner();
        Assert.Equal("Banner shown", Logs.Last());
        // At time scale 20 the 2.9 s wait moves game time about 58 s, under the 60 s default, so
        // the next retry shows nothing and one 2 s later shows an interstitial.
        Time.timeScale = 20;
        Do("wait 2.9");
        Time.timeScale = 1;
        LaunchAndRetry();
        Assert.Equal(0, Interstitials);
        Do("wait 2");
        LaunchAndRetry();
        Assert.Equal(1, Interstitials);
    }

    [Fact]
    public void FifthEndPanelAsksToRateAndRatePays()
    {
        Load();
        // Four rounds end without a rate dialog; the fifth end panel asks.
        for (int i = 1; i < 5; i++)
        {
            PlayRound();
            Assert.False(Shown("RateDialog"));
            Do("tap OnClickResetPowerbar");
        }
        PlayRound();
        Assert.True(Shown("RateDialog"));
        long coins = PlayerData.Coin;
        Do("tap Rate");
        Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.fenvazo.stickmancrashing", Logs);
        // Rating opens the store page, pays 1000 coins, updates the counter and closes the dialog.
        Assert.Equal(coins + 1000, PlayerData.Coin);
        Assert.Equal((coins + 1000).ToString(), Text("Coins"));
        Assert.False(Shown("RateDialog"));
        NoErrors();
    }

    [Fact]
    public void RateDialogAsksEveryFifthTimeUntilRefused()
    {
        Load();
        var end = GameplayController.instance.panelEnd;
        end.gameObject.SetActive(true);
        bool Ask(int times)
        {
            for (int i = 0; i < times; i++)
                end.ShowRateDialog();
            return Shown("RateDialog");
        }
        // Four asks stay quiet and the fifth shows; Later starts another count of five; Never
        // stops the dialog for good, and neither answer pays coins.
        Assert.False(Ask(4));
        Assert.True(Ask(1));
        Do("tap Later");
        Assert.False(Shown("RateDialog"));
        Assert.True(Ask(5));
        Do("tap Never");
        Assert.False(Ask(10));
        Assert.Equal(0, PlayerData.Coin);
    }

    [Fact]
    public void PauseStopsTimeOverviewTogglesAndMenuLoads()
    {
        Load();
        var gc = GameplayController.instance;
        Do("tap PauseGame");
        Assert.True(Shown("PauseGroup"));
        Assert.False(Shown("ShowWatchAds"));
        // While paused, game time stands still across a 1 s wait.
        float t = Time.time;
        Do("wait 1");
        Assert.Equal(t, Time.time);
        Do("tap ResumeGame");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("PauseGroup"));
        Assert.True(Shown("ShowWatchAds"));
        Do("tap Overview", "wait 1.2");
        // Overview moves the camera to a fixed wide view, size 50, and hides score and power bar;
        // tapping it again restores them and follows the stickman.
        Assert.Equal(new Vector3(60, 10, -10), gc.Camera.transform.position);
        Assert.Equal(50, gc.Camera.Camera.orthographicSize);
        Assert.False(Shown("SCORE") || Shown("PowerBar"));
        Do("tap Overview", "wait 1");
        Assert.True(Shown("SCORE") && Shown("PowerBar"));
        Assert.Same(Object.FindObjectOfType<Stickman>().TransformToFollow, gc.Camera.Target);
        Assert.InRange(gc.Camera.transform.position.x, 0, 10);
        Do("tap PauseGame", "tap ToMenu");
        // Leaving for the menu resets the time scale to 1 and replaces the gameplay scene with the
        // menu.
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(Object.FindObjectOfType<MenuGame>());
        Assert.Null(Object.FindObjectOfType<GameplayController>());
        NoErrors();
    }

    [Fact]
    public void ResumeWhileFlyingKeepsAdsButtonHiddenAndKeyBHidesUI()
    {
        Load();
        Launch(0.02f);
        Do("tap PauseGame", "tap ResumeGame");
        // Resuming during flight keeps the watch-ads button hidden; key B hides the UI root but
        // leaves the coin counter shown.
        Assert.False(Shown("ShowWatchAds"));
        Do("key B");
        Assert.False(Shown("UI"));
        Assert.True(Shown("Coins"));
        NoErrors();
    }
}
