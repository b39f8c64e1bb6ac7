/*
 * Tests the character, vehicle and prop shops opened from the preparation screen, plus ad unlocks
 * and Remote Config sales. Ownership arrays and the balance are set in PlayerData before a shop
 * opens, so the shop shows them; buying goes through a confirm dialog that spends coins and marks
 * the item owned. An affordable, unowned item shows a Green price and a shaking lock icon, while
 * an unaffordable one shows a black price. Tests also check that choosing an item rebuilds the
 * stickman or vehicle while keeping the pose and the camera target.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// The controller's static instance, which holds the character, prop and placed-prop lists and
    /// the camera.
    /// </summary>
    static GameplayController Gc => GameplayController.instance;
    static Vehicle Ride => Object.FindObjectOfType<Vehicle>();
    static Vector3 Head => Man.transform.Find("head").localPosition;
    /// <summary>
    /// Price colour of an item the player can afford, as the tests compare it.
    /// </summary>
    static Color Green = new Color(0x32 / 255f, 0x64 / 255f, 0x32 / 255f);

    /// <summary>
    /// Characters are told apart by the colour of the head sprite.
    /// </summary>
    static Color Skin(Stickman s) => s.transform.Find("head").GetComponent<SpriteRenderer>().color;

    /// <summary>
    /// A lock shakes when its icon carries an iTween component; that is checked only on an unowned
    /// item, since owned items hide their price group.
    /// </summary>
    static bool Shakes(string item) => Find<Transform>(item).Find(item + "PriceGroup").Find("Lock1").Find("LockIcon").GetComponent<iTween>() != null;

    [Fact]
    public void CharacterShopLocksUnownedAndSwapsTheStickmanKeepingThePose()
    {
        Load();
        PlayerData.Coin = 1000;
        // Dolls 0 and 3 are owned; a pose is picked before opening the shop so that keeping it can
        // be checked.
        PlayerData.Dolls = new byte[] { 1, 0, 0, 1, 0 };
        Do("tap NextPose");
        var pose = Head;

        var shop = Do("tap StartCharacter");
        Assert.Contains("Character1Price: 300", shop);
        Assert.False(Shown("Character3PriceGroup"));
        Assert.Equal(Green, Find<UnityEngine.UI.Text>("Character1Price").color);
        Assert.True(Shakes("Character1"));
        Assert.Equal(Color.black, Find<UnityEngine.UI.Text>("Character4Price").color);
        Assert.False(Shakes("Character4"));

        // Choosing an owned character closes the shop and replaces the single stickman with one
        // coloured like ListCharacter[3], keeping its pose and the camera target.
        Do("tap Character3");
        Assert.False(Shown("CharacterShop"));
        Assert.Equal(Skin(Gc.ListCharacter[3]), Skin(Man));
        Assert.Single(Object.FindObjectsOfType<Stickman>());
        Assert.Equal(pose, Head);
        Assert.Equal(Man.TransformToFollow, Gc.Camera.Target);
        NoErrors();
    }

    [Fact]
    public void VehicleShopRebuildsTheVehicleWithItsPoses()
    {
        Load();
        // Only vehicle 0 is owned.
        PlayerData.Vehicles = new byte[] { 1, 0, 0 };
        Do("tap NextPose");
        var crouch = Head;

        Assert.Contains("Vehicle0Name: Shopping cart", Do("tap StartVehicle"));
        // Riding places the stickman at the vehicle's first stick position and hides the arrow;
        // the cart's next pose differs from the on-foot crouch.
        Do("tap Vehicle0", "tap NextPose");
        Assert.False(Shown("VehicleShop"));
        Assert.Equal(0, Ride.vehicleID);
        Assert.Equal(Ride.stickPos[0], Man.transform.position);
        Assert.False(Man.ArrowEnd.gameObject.activeSelf);
        Assert.NotEqual(crouch, Head);

        // Vehicle-1 removes the vehicle; one NextPose on foot again gives the crouch seen before.
        Do("tap StartVehicle", "tap Vehicle-1", "tap NextPose");
        Assert.Null(Ride);
        Assert.True(Man.ArrowEnd.gameObject.activeSelf);
        Assert.Equal(crouch, Head);
        NoErrors();
    }

    [Fact]
    public void BuyingWithCoinsAsksSpendsSavesAndRefreshes()
    {
        Load();
        PlayerData.Coin = 1000;
        Do("tap StartCharacter");

        // An unowned item asks for confirmation by name, and hiding the dialog spends nothing.
        Assert.Contains("ConfirmMessage: Do you want to buy Zombie ?", Do("tap Character2"));
        Do("tap HideConfirmUnlock");
        Assert.False(Shown("ConfirmDialog"));
        Assert.Equal(1000, PlayerData.Coin);

        Assert.Contains("ConfirmMessage: Do you want to buy Big ?", Do("tap Character1"));
        // Confirming spends 300, marks doll 1 owned and hides its price; with 700 left, Zombie's
        // price turns black.
        Assert.Contains("Coins: 700", Do("tap ConfirmUnlock"));
        Assert.Equal(700, PlayerData.Coin);
        Assert.Equal(new byte[] { 1, 1, 0, 0, 0 }, PlayerData.Dolls);
        Assert.False(Shown("ConfirmDialog"));
        Assert.False(Shown("Character1PriceGroup"));
        Assert.Equal(Color.black, Find<UnityEngine.UI.Text>("Character2Price").color);

        // An unaffordable item opens no confirm, and tapping the now-owned item equips it.
        Do("tap Character2");
        Assert.False(Shown("ConfirmDialog"));
        Do("tap Character1");
        Assert.Equal(Skin(Gc.ListCharacter[1]), Skin(Man));
        NoErrors();
    }

    [Fact]
    public void AdsUnlockAVideoItemAtItsCountKeptAcrossRuns()
    {
        Load();
        Do("tap StartVehicle");
        // Vehicle 2 is unlocked by two rewarded ads and not by coins; one tap shows an ad and
        // counts 1/2.
        Assert.Contains("Vehicle2Ads: 1/2", Do("tap Vehicle2"));
        Assert.Contains("Unity Ads: showing rewarded ad", Logs);
        Assert.Equal(0, PlayerData.Coin);

        // The ad count survives reopening; the second ad unlocks the vehicle and saves vehiclebuy2
        // as 2, and a further tap rides it.
        Engine.Reset();
        Load();
        Assert.Contains("Vehicle2Ads: 1/2", Do("tap StartVehicle"));
        Do("tap Vehicle2");
        Assert.False(Shown("Vehicle2PriceGroup"));
        Assert.Equal(2, PlayerPrefs.GetInt("vehiclebuy2"));
        Do("tap Vehicle2");
        Assert.Equal(2, Ride.vehicleID);
        NoErrors();
    }

    [Fact]
    public void PropsArePlacedOverTheMapAndStayOnRetry()
    {
        Load();
        PlayerData.Props = new byte[] { 1, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
        // Prop mode hides the preparation group and shows the markers; after 1.1 s the camera sits
        // over the map at size 20.
        Do("tap StartProp");
        Assert.False(Shown("GroupPrepare"));
        Assert.True(Shown("Marker"));
        Do("wait 1.1");
        Assert.Equal(new Vector3(30, 4, -10), Gc.Camera.transform.position);
        Assert.Equal(20f, Gc.Camera.OrthoSize);

        Assert.Contains("Prop0Name: Brick wall", Do("click PropPlace0"));
        // Each prop tap on a clicked place puts a copy there; Prop-1 on place 1 removes that copy
        // and leaves place 0's wall.
        Do("tap Prop0", "click PropPlace1", "tap Prop0");
        Assert.False(Shown("PropShop"));
        Assert.Equal(2, Object.FindObjectsOfType<Props>().Length);
        Do("click PropPlace1", "tap Prop-1");
        var wall = Object.FindObjectOfType<Props>();
        Assert.Equal("PropPlace0", wall.transform.parent.name);
        Assert.Single(Object.FindObjectsOfType<Props>());

        // Done leaves prop mode and the camera follows the stickman again.
        Do("tap DoneProp");
        Assert.False(Shown("Marker"));
        Assert.True(Shown("GroupPrepare"));
        Assert.Equal(Man.TransformToFollow, Gc.Camera.Target);

        Launch(0.6f);
        // A retry rebuilds the wall at place 0 with six bricks back at local x 0; listPlacedProps
        // has three slots and only the first is filled.
        Do("wait 3", "tap OnClickResetPowerbar");
        var again = Object.FindObjectsOfType<Props>().Single();
        Assert.Equal("PropPlace0", again.transform.parent.name);
        Assert.Equal(6, again.GetComponentsInChildren<Bricks>().Count(b => b.transform.localPosition.x == 0));
        Assert.Equal(new Props[] { Gc.ListProps[0], null, null }, Gc.listPlacedProps);
        NoErrors();
    }

    [Fact]
    public void RemoteConfigSalesDiscountOneUnownedCoinItemAndSetTheAdInterval()
    {
        string file = Path.Combine(Application.persistentDataPath, "remote.txt");
        // The file is read as key=value lines: sale percentages for map, character and vehicle,
        // and an ad interval of 5 s.
        File.WriteAllText(file, "sale_map=20\nsale_character=30\nsale_vehicle=50\nadduration=5\n");
        System.Environment.SetEnvironmentVariable("REMOTE_CONFIG", file);
        // A script that reads the instance before its Start does not make it destroy itself.
        Engine.LoadScene("Gameplay");
        Assert.NotNull(ServiceControl.Instance);
        Host = new HostCommands();
        // Only doll 4 is unowned, so the character sale goes to it: 3000 at 30% off is 2100,
        // exactly the balance, which buying spends.
        PlayerData.Dolls = new byte[] { 1, 1, 1, 1, 0 };
        PlayerData.Coin = 2100;
        // Sale choices are saved as id:percent strings.
        Assert.Equal("-1:20", PlayerData.DiscountMap);
        Assert.Equal(5, ShowAdmob.Instance.duration);

        var chars = Do("tap StartCharacter");
        Assert.Contains("Character4Price: 2100", chars);
        Assert.Contains("Character4Sale: SALE 30%", chars);
        Assert.Equal("4:30", PlayerData.DiscountCharacter);
        Assert.True(Shakes("Character4"));
        Do("tap Character4", "tap ConfirmUnlock");
        Assert.Equal(0, PlayerData.Coin);

        var vehicles = Do("tap HideUI", "tap StartVehicle");
        // Vehicle 0 at 50% off costs 250.
        Assert.Contains("Vehicle0Price: 250", vehicles);
        Assert.Contains("Vehicle0Sale: SALE 50%", vehicles);
        Assert.Equal("0:50", PlayerData.DiscountVehicle);

        // With the interval at 5 s, going to the menu after 5 s of play shows an interstitial.
        Do("tap HideUI", "wait 5", "tap PauseGame", "tap ToMenu");
        Assert.Contains("Interstitial shown", Logs);
        NoErrors();
    }

    // Without Remote Config nothing is on sale, the drawn discount id is kept, the ad interval stays.
    [Fact]
    public void WithoutRemoteConfigNoSaleAndTheDrawnIdIsKept()
    {
        Load();
        // With no config file the fetch failure is logged, no item shows a sale, and Character4
        // costs its full 3000.
        Assert.Contains("Fetch failed for unknown reason", Logs);
        PlayerData.Coin = 5000;
        var chars = Do("tap StartCharacter");
        Assert.DoesNotContain(chars, l => l.Contains("Sale"));
        Assert.Contains("Character4Price: 3000", chars);
        // Without a config a discount id from 1 to 4 is still drawn, with 0%, while no map
        // discount is saved.
        string drawn = PlayerData.DiscountCharacter;
        Assert.Matches("^[1-4]:0$", drawn);
        Assert.False(PlayerPrefs.HasKey("DiscountMap"));

        Engine.Reset();
        // After reopening, the drawn id is kept, and 5 s of play shows no interstitial with the
        // interval left unchanged.
        Load();
        Do("tap StartCharacter");
        Assert.Equal(drawn, PlayerData.DiscountCharacter);
        Do("wait 5", "tap PauseGame", "tap ToMenu");
        Assert.DoesNotContain("Interstitial shown", Logs);
        NoErrors();
    }

    // Shops and prop places open only while preparing; a confirm no longer covered spends nothing.
    [Fact]
    public void ShopsOpenOnlyWhilePreparingAndAnUncoveredConfirmSpendsNothing()
    {
        Load();
        PlayerData.Coin = 400;
        // Outside prop mode, clicking a prop place opens no shop.
        Do("click PropPlace0");
        Assert.False(Shown("PropShop"));
        Do("tap StartCharacter", "tap Character1");
        // The dialog was opened with 400 coins, but at 299 the 300 price is not covered, so
        // confirming changes nothing.
        PlayerData.Coin = 299;
        Do("tap ConfirmUnlock");
        Assert.Equal(299, PlayerData.Coin);
        Assert.Equal(0, PlayerData.Dolls[1]);

        Do("tap HideConfirmUnlock", "tap HideUI");
        Launch(0.3f);
        // Once the stickman is in flight, calling the shop openers directly shows no shop and no
        // markers.
        Gc.StartCharacter();
        Gc.StartVehicle();
        Gc.StartProp();
        Assert.False(Shown("CharacterShop") || Shown("VehicleShop") || Shown("Marker"));
        NoErrors();
    }
}
