/*
 * Builds the MenuGame scene's objects: the shared services, and a UI root holding MenuGame with
 * its coin label and a Play button that loads Gameplay. The root also holds a hidden coin shop of
 * three packs, opened by the ShopCoins button. Below that come the online reward with its gift
 * button, dialog and six timed items, and the daily panel of seven days. The texts here are
 * UILabel, where the Gameplay scene uses Text.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using static Scenes;

/// <summary>
/// The MenuGame scene: the coin counter, the coin shop, the online reward, the daily panel and Play.
/// </summary>
public static class MenuScene
{
    public static void Build()
    {
        Persistent();
        var root = Obj("UI Root").transform;
        var menu = Add<MenuGame>("MenuGame", root);
        menu.cointextmenu = Label("MenuCoins", menu.transform);
        Btn("Play", root, () => SceneManager.LoadScene("Gameplay"));

        var shop = Add<ShopCoins>("ShopCoinsPanel", root);
        shop.listInAppItem = new ItemInapp[3];
        for (int i = 0; i < 3; i++)
        {
            var p = shop.listInAppItem[i] = Add<ItemInapp>("Pack" + i, shop.transform);
            p.id = i;
            p.namesku = Skus[i];
            p.coins = PackCoins[i];
            p.shopcoinScript = shop;
            On(p.gameObject, p.callpurchase);
            Label("Pack" + i + "Coins", p.transform, PackCoins[i] + " coins");
            p.firstTimeicon = Obj("FirstTime", p.transform);
            Add<UISprite>("FirstTimeIcon", p.firstTimeicon.transform);
            Label("Pack" + i + "FirstTime", p.firstTimeicon.transform);
        }
        Btn("callclose", shop.transform, shop.callclose);
        Off(shop.gameObject);
        Btn("ShopCoins", root, () => shop.gameObject.SetActive(true));

        var online = Add<OnlineReward>("OnlineReward", root);
        online.mnGame = menu;
        var gift = Btn("ShowDiaglog", online.transform, online.ShowDiaglog).transform;
        online.giftBox = Add<UISprite>("GiftBox", gift).gameObject;
        online.minLabelOut = Label("OnlineMinutesOut", gift);
        online.secLabelOut = Label("OnlineSecondsOut", gift);
        // The Ting marker starts hidden, and so does the dialog built next.
        online.tingObject = Off(Obj("Ting", gift));
        var dialog = (online.dialog = Off(Obj("OnlineDialog", online.transform))).transform;
        online.title = Label("OnlineTitle", dialog);
        online.lbCoin = Label("OnlineCoins", dialog);
        var run = (online.timeRunOBJ = Obj("TimeRun", dialog)).transform;
        online.minLabel = Label("OnlineMinutes", run);
        online.secLabel = Label("OnlineSeconds", run);
        // The Collect button is the label's object, shown only when a reward is due.
        var collect = Btn("Collect", dialog, online.Collect).gameObject;
        online.collectLabel = collect.AddComponent<UILabel>();
        online.collectBox = collect.AddComponent<BoxCollider>();
        Btn("Hide", dialog, online.Hide);
        online.listItem = new OnlineItem[6];
        // Six items numbered from 1, such as OnlineItem1 with the labels OnlinePrize1 and
        // OnlineTime1.
        for (int i = 0; i < 6; i++)
        {
            var item = online.listItem[i] = Add<OnlineItem>("OnlineItem" + (i + 1), dialog);
            item.nen = Add<UISprite>("Bg", item.transform);
            item.lbPrize = Label("OnlinePrize" + (i + 1), item.transform);
            item.lbTime = Label("OnlineTime" + (i + 1), item.transform);
            item.tick = Off(Obj("Tick", item.transform));
        }

        var daily = Add<DailyPanel>("DailyPanel", root);
        daily.mnGame = menu;
        // Seven days, matching DailyPanel's seven reward values. DailyPanel reads rewardDay[i] for
        // each item, so more items would run past that array.
        daily.listItem = new ItemBonus[7];
        for (int i = 0; i < 7; i++)
        {
            var day = daily.listItem[i] = Add<ItemBonus>("Day" + (i + 1), daily.transform);
            day.dp = daily;
            day.lbAmount = Label("Day" + (i + 1) + "Amount", day.transform);
            day.lbDay = Label("Day" + (i + 1) + "Label", day.transform);
            day.locker = Obj("Locker", day.transform);
            day.tick = Off(Obj("Tick", day.transform));
        }
        Btn("CollectBonus", daily.transform, daily.CollectBonus);
    }
}
