/*
 * Builds the Gameplay scene's objects in code: the shared services, a camera with CameraFollow,
 * the GameplayController, and a canvas. The canvas holds the HUD, pause, coin-shop, ads, end and
 * item-shop panels, whose buttons are wired to IngameUI, GameplayController and panel methods. It
 * then makes prefabs for particles, flying text, clouds, one map, two vehicles, four props and
 * five stickmen, and hands them to the controller's fields and lists. Every object goes through
 * the Scenes helpers, so it is named and parented as it is made, and later lookups by name can
 * find it. Panels that start hidden are switched off with Off once their children are attached.
 */
using UnityEngine;
using UnityEngine.UI;
using static Scenes;

/// <summary>
/// The Gameplay scene as Unity would load it: camera, controller, UI, shops, end panel, and the
/// map, character, vehicle, prop and effect prefabs.
/// </summary>
public static class GameplayScene
{
    /// <summary>
    /// Part names, indexed the same as PartParent, PartY and PartH. Character finds the feet by
    /// their foot prefix, and finds the head and lower arms by index.
    /// </summary>
    static readonly string[] PartNames = { "spine1", "spine2", "spine3", "head", "armLU", "armLL", "armRU", "armRL", "legLU", "legLL", "legRU", "legRL", "footL", "footR" };
    /// <summary>
    /// The parent part for each index, with -1 for the root spine1. Every parent index is lower
    /// than its child's, so the parent's body already exists when Character joins the child to it.
    /// For example, legLL (9) hangs from legLU (8), and footL (12) hangs from legLL.
    /// </summary>
    static readonly int[] PartParent = { -1, 0, 1, 2, 2, 4, 2, 6, 0, 8, 0, 10, 9, 11 };
    /// <summary>
    /// Local height of each part above the character root, from 1.9 at the head down to 0.1 at the
    /// feet.
    /// </summary>
    static readonly float[] PartY = { 0.9f, 1.2f, 1.5f, 1.9f, 1.3f, 1f, 1.3f, 1f, 0.6f, 0.2f, 0.6f, 0.2f, 0.1f, 0.1f };
    /// <summary>
    /// Collider height of each part; Character sets the widths.
    /// </summary>
    static readonly float[] PartH = { 0.3f, 0.3f, 0.3f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.4f, 0.2f, 0.2f };
    /// <summary>
    /// One tint per character index, so the five characters built below each get their own entry.
    /// </summary>
    static readonly Color[] Colours = { Color.white, new Color(0.9f, 0.7f, 0.4f), new Color(0.5f, 0.8f, 0.4f), new Color(0.6f, 0.4f, 0.2f), new Color(0.8f, 0.6f, 0.3f) };

    public static void Build()
    {
        Persistent();

        var cam = Obj("Main Camera");
        cam.transform.position = new Vector3(0, 0, -10);
        var follow = cam.AddComponent<CameraFollow>();
        // The Camera is on the same object that CameraFollow moves, so moving that transform moves
        // the view.
        follow.Camera = cam.AddComponent<Camera>();
        follow.Camera.orthographicSize = 10;

        var gc = Add<GameplayController>("GameplayController");
        gc.Camera = follow;

        var canvas = Obj("Canvas").transform;
        var ui = gc.gameUI = canvas.gameObject.AddComponent<IngameUI>();
        // The coin counter sits directly on the canvas, outside the UI group, and its local
        // position is reused below as the flying coin's target.
        var coins = ui.coin = Txt("Coins", canvas);
        coins.transform.localPosition = new Vector3(-800, 480, 0);

        var uiRoot = (gc.uiobjects = Obj("UI", canvas)).transform;
        var hide = (gc.groupHideOverview = Obj("HideOnOverview", uiRoot)).transform;
        ui.score = Txt("SCORE", hide);
        ui.bestScore = Txt("BEST", hide);
        gc.ButtonPause = Btn("PauseGame", hide, ui.PauseGame).gameObject;
        gc.buttonAds = Btn("ShowWatchAds", hide, ui.ShowWatchAds).gameObject;
        var prepare = (gc.GroupPrepare = Obj("GroupPrepare", hide)).transform;
        Btn("NextPose", prepare, ui.NextPose);
        Btn("PrevPose", prepare, ui.PrevPose);
        Btn("StartCharacter", prepare, gc.StartCharacter);
        Btn("StartVehicle", prepare, gc.StartVehicle);
        Btn("ShopCoins", prepare, ui.ShopCoins);
        ui.buttonProps = Btn("StartProp", prepare, gc.StartProp).gameObject;
        gc.GroupSimulate = Off(Obj("GroupSimulate", hide));
        Btn("Eject", gc.GroupSimulate.transform, gc.Eject);
        var goal = (ui.Goal = Off(Obj("Goal", hide))).transform;
        Add<Image>("GoalIcon", goal);
        Txt("GoalTitle", goal, "GOAL");
        Add<Image>("RewardIcon", goal);
        Txt("GoalReward", goal);
        Txt("GoalDescription", goal);
        Txt("GoalProgress", goal);
        ui.buttonOverview = Btn("Overview", uiRoot, gc.Overview).gameObject;

        var bar = (gc.GroupBar = Obj("GroupBar", uiRoot)).transform;
        gc.pBar = Add<PowerBar>("PowerBar", bar);
        var pb = gc.pBar.transform;
        var hold = pb.gameObject.AddComponent<Holdable>();
        hold.down.AddListener(() => ui.OnDownPowerBar(null));
        hold.up.AddListener(() => ui.OnUpPowerBar(null));
        Add<Image>("PowerFill", pb);
        Txt("Start", pb, "START");
        // This scene has two buttons named OnClickResetPowerbar and two named ToMenu, so a lookup
        // by name reaches whichever one the search returns first.
        Off(Btn("OnClickResetPowerbar", pb, ui.OnClickResetPowerbar).gameObject);
        Off(Btn("DoneProp", pb, gc.DoneProp).gameObject);
        Txt("TapHold", pb, "TAP AND HOLD");

        ui.PauseGroup = Off(Obj("PauseGroup", canvas));
        Btn("ResumeGame", ui.PauseGroup.transform, ui.ResumeGame);
        Btn("ToMenu", ui.PauseGroup.transform, ui.ToMenu);

        var shopCoins = (ui.panelshopcoins = Off(Obj("ShopCoinsPanel", canvas))).transform;
        // Three packs, lined up with the three entries of Skus and PackCoins; for example, Pack1
        // gets coins_1200 and 1200 coins.
        ui.listInAppItem = new ItemInappCanvas[3];
        for (int i = 0; i < 3; i++)
        {
            var p = ui.listInAppItem[i] = Add<ItemInappCanvas>("Pack" + i, shopCoins);
            p.id = i;
            p.namesku = Skus[i];
            p.coins = PackCoins[i];
            p.shopcoinScript = ui;
            p.gameObject.AddComponent<TweenScale>();
            // The pack object itself is the buy button.
            On(p.gameObject, p.callpurchase);
            Txt("Pack" + i + "Coins", p.transform, PackCoins[i] + " coins");
            p.firstTimeicon = Obj("FirstTime", p.transform);
            Add<Image>("FirstTimeIcon", p.firstTimeicon.transform);
            Txt("Pack" + i + "FirstTime", p.firstTimeicon.transform);
        }
        Btn("CloseShopCoins", shopCoins, ui.CloseShopCoins);

        var ads = ui.adsPanel = Add<WatchAdsTryLuck>("WatchAdsPanel", canvas);
        ads.one = Txt("Digit1", ads.transform, "-");
        ads.two = Txt("Digit2", ads.transform, "-");
        ads.three = Txt("Digit3", ads.transform, "-");
        Btn("WatchAds", ads.transform, ads.WatchAds);
        Btn("HidePanel", ads.transform, ads.HidePanel);
        // Switched off only after its digit texts and buttons are attached.
        Off(ads.gameObject);

        // The coin prefab is a 0.5 s tween from the canvas origin to the counter's (-800, 480),
        // and its finish calls OnDoneTween on its own DeleteCoinAfterDone component.
        var coin = ui.coinprefab = Prefab(Add<TweenPosition>("CoinEat"));
        coin.onFinished.Add(new EventDelegate(coin.gameObject.AddComponent<DeleteCoinAfterDone>(), "OnDoneTween"));
        coin.from = Vector3.zero;
        coin.to = coins.transform.localPosition;
        coin.duration = 0.5f;

        var end = gc.panelEnd = Add<PanelEndGame>("PanelEnd", canvas);
        var et = end.transform;
        end.CoinText = Txt("EndCoins", et);
        end.DamageText = Txt("EndDamage", et);
        end.AirText = Txt("EndAir", et);
        end.FlipText = Txt("EndFlips", et);
        end.BoneText = Txt("EndBones", et);
        // VehicleText sits two levels deep, under VehicleRow and then VehicleScore.
        end.VehicleText = Txt("EndVehicle", Obj("VehicleScore", Obj("VehicleRow", et).transform).transform);
        var rate = (end.dialog = Off(Obj("RateDialog", et))).transform;
        Txt("RateMessage", rate, "Rate the game and get 1000 coins?");
        Btn("Rate", rate, end.Rate);
        Btn("Later", rate, end.Later);
        Btn("Never", rate, end.Never);
        Btn("OnClickResetPowerbar", et, ui.OnClickResetPowerbar);
        Btn("ToMenu", et, ui.ToMenu);
        Off(end.gameObject);

        // Character shop with ids 0 to 4 costing 0 to 3000 coins. No id equals its video id -1, so
        // every item is bought with coins.
        gc.charUI = Shop<ShopUI>("CharacterShop", canvas, ShopUI.ShopType.Charater, 0, "Character",
            new[] { 0, 1, 2, 3, 4 }, new[] { 0, 300, 800, 1500, 3000 }, -1);
        // Vehicle shop. Ids 0 and 2 match the ShoppingCart and Scooter vehicle ids set below. Id 2
        // equals the video id, so it is bought by video and carries price 2, while -1 and 0 cost
        // coins.
        gc.vehicleUI = Shop<ShopUI>("VehicleShop", canvas, ShopUI.ShopType.Vehicle, 1, "Vehicle",
            new[] { -1, 0, 2 }, new[] { 0, 500, 2 }, 2);
        // Prop shop. Ids 0, 6, 8 and 3 match BrickWall, Fan, Saw and FitBall. Here the video id -1
        // does match an id, so the first item, Prop-1, is the one bought by video.
        gc.propsUI = Shop<PropsUI>("PropShop", canvas, ShopUI.ShopType.Prop, 2, "Prop",
            new[] { -1, 0, 6, 8, 3 }, new[] { 0, 200, 300, 450, 600 }, -1);

        var fx = gc.particleCtrller = Add<ParticleController>("Particles");
        fx.bloodTrailParticle = Fx("BloodTrail");
        fx.bloodTearParticle = Fx("BloodTear");
        fx.smokeParticle = Fx("Smoke");
        fx.gearParticle = Fx("Gear");
        fx.bombParticle = Fx("Bomb");
        fx.meteorParticle = Fx("Meteor");
        fx.fireWorks = Fx("FireWorks");
        // Of the effects, only FireWorks carries a sound.
        fx.fireWorks.AddComponent<AudioSource>().clip = Silence();

        var count = gc.countText = Prefab(Add<FlyingText>("CountText"));
        count.TextMesh = count.gameObject.AddComponent<TextMesh>();

        // Three cloud layers, placed at z 5, 10 and 15.
        gc.level0 = Clouds(0);
        gc.level1 = Clouds(1);
        gc.level2 = Clouds(2);

        // A single map prefab, whose MapID is 0.
        gc.ListMapPrefabs = new[] { Map() };
        // One hit-sound prefab shared by both vehicles.
        var hit = Prefab(Sound("VehicleHit"));
        gc.ListVehicle = new[]
        {
            // Shopping cart, heavy and strong: the rider sits on the basket holding the handle.
            Ride("ShoppingCart", 0, hit, new Vector3(-0.3f, 0.55f, 0), 0.25f, new[] { -0.6f, 0.6f }, new[] { 0f, 0.65f, 1.8f, 0.4f }, 24, 800, "Handle", new[] { 0.55f, 1.35f, 0.2f, 1.1f }, false),
            // Scooter, light: the rider stands on the deck holding the column, its engine.
            Ride("Scooter", 2, hit, new Vector3(-0.3f, 0.5f, 0), 0.125f, new[] { -0.7f, 0.15f }, new[] { -0.3f, 0.35f, 1.2f, 0.2f }, 4, 250, "Engine", new[] { 0.25f, 1.1f, 0.1f, 1.4f }, true),
        };
        gc.ListProps = new[] { BrickWall(), Fan(), Saw(), FitBall() };
        // Five stickmen, one for each entry of Colours.
        gc.ListCharacter = new Stickman[5];
        for (int i = 0; i < 5; i++)
            gc.ListCharacter[i] = Character(i);
    }

    static T Shop<T>(string name, Transform parent, ShopUI.ShopType type, int kind, string kindName, int[] ids, int[] prices, int videoId) where T : ShopUI
    {
        // Builds a hidden shop panel with one ShopItem per id, each named kindName plus its id.
        // For example, Vehicle2 gets the texts Vehicle2Name, Vehicle2Ads and Vehicle2Price, the
        // last showing "2". The prices array must be at least as long as ids, or the price lookup
        // goes out of range. The item whose id equals videoId is bought by video and the rest by
        // coins.
        var shop = Add<T>(name, parent);
        shop.type = type;
        var t = shop.transform;
        shop.ListItem = new ShopItem[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            string n = kindName + ids[i];
            var it = shop.ListItem[i] = Add<ShopItem>(n, t);
            it.type = kind;
            it.id = ids[i];
            it.price = prices[i];
            it.buyType = ids[i] == videoId ? SHOP_BUY_TYPE.VIDEO : SHOP_BUY_TYPE.COIN;
            it.controller = shop;
            // Tapping an item calls its own SelectItems.
            On(it.gameObject, it.SelectItems);
            var tr = it.transform;
            it.lbItemName = Txt(n + "Name", tr);
            Add<Image>(n + "Icon", tr);
            var price = Obj(n + "PriceGroup", tr).transform;
            // Lock1 holds the lock icon and Lock2 holds the ads counter, and both sit in the price
            // group beside the price text.
            it.lock1Gr = Obj("Lock1", price);
            it.lockIcon = Obj("LockIcon", it.lock1Gr.transform).transform;
            it.lock2Gr = Obj("Lock2", price);
            it.lbcount = Txt(n + "Ads", it.lock2Gr.transform);
            Txt(n + "Price", price, prices[i].ToString());
            it.sale = Off(Obj("Sale", tr));
            it.saleAmount = Txt(n + "Sale", it.sale.transform);
        }
        Btn("HideUI", t, shop.HideUI);
        // The confirm dialog and then the whole shop start hidden.
        var dialog = (shop.confirmDialog = Off(Obj("ConfirmDialog", t))).transform;
        Add<Image>("ConfirmBg", dialog);
        Txt("ConfirmMessage", dialog);
        Btn("ConfirmUnlock", dialog, shop.ConfirmUnlock);
        Btn("HideConfirmUnlock", dialog, shop.HideConfirmUnlock);
        Off(shop.gameObject);
        return shop;
    }

    static GameObject Fx(string name)
    {
        // Makes a particle object and registers it with Engine.Prefab, the same call that Prefab
        // makes for components.
        var go = Obj(name);
        go.AddComponent<ParticleSystem>();
        Engine.Prefab(go);
        return go;
    }

    static CloudGene Clouds(int level)
    {
        var c = Add<CloudGene>("Clouds" + level);
        for (int i = 0; i < 3; i++)
            Add<SpriteRenderer>("Cloud", c.transform).sprite = new Sprite();
        // A depth of 5 + 5 × level puts every layer behind the z 0 plane, one step deeper per
        // level, with the camera looking from z -10.
        c.transform.position = new Vector3(0, 0, 5 + 5 * level);
        return c;
    }

    // Flat ground from x -30 to 300 with its top at y 0, a wall at x 60, coin places along the
    // flight and three prop places.
    static Map Map()
    {
        var map = Add<Map>("Map0");
        var t = map.transform;
        map.MapID = 0;
        map.centerMap = new Vector3(30, 4, 0);
        map.PropCameraOrtho = 20;
        map.centerMapOverview = new Vector3(60, 10, 0);
        map.OverviewCameraOrtho = 50;
        map.mapBound = new Vector2(150, 30);
        Box(Obj("Ground", t, 135, -5), 330, 10).gameObject.AddComponent<Ground>();
        // The wall is 1 wide and 12 high with its centre at y 6, so it stands on the ground top
        // and spans y 0 to 12. Like the floor, it carries Ground.
        Box(Obj("Wall", t, 60, 6), 1, 12).gameObject.AddComponent<Ground>();
        map.groupPlacer = Obj("CoinPlaces", t).transform;
        // Six coin places rising and then falling; for example, the fourth sits at (28, 4).
        float[] xs = { 8, 14, 20, 28, 36, 46 }, ys = { 2, 3, 4, 4, 3, 2 };
        for (int i = 0; i < 6; i++)
            Obj("CoinPlace", map.groupPlacer, xs[i], ys[i]);
        var coin = Obj("Coin");
        coin.AddComponent<CoinMap>();
        coin.AddComponent<SpriteRenderer>().sprite = new Sprite();
        // Coins are 1 by 1 trigger boxes, so they report contact instead of colliding.
        Box(coin, 1, 1, 0, true);
        Engine.Prefab(coin);
        map.coinMapPrefab = coin;
        for (int i = 0; i < 3; i++)
        {
            // Prop places at x 15, 30 and 45 on the ground. Each trigger box is 3 high with its
            // centre at 1.5, so it spans y 0 to 3 above the place.
            var place = Add<PropPlace>("PropPlace" + i, t, 15 + 15 * i, 0);
            place.marker = Obj("Marker", place.transform, 0, 1);
            place.marker.AddComponent<SpriteRenderer>().sprite = new Sprite();
            Box(place.gameObject, 3, 3, 1.5f, true);
        }
        return Prefab(map);
    }

    static Rigidbody Body(string name, Transform parent, float x, float y, float w, float h, float mass)
    {
        // Makes a sprite object with a w by h box collider and a rigidbody of the given mass. The
        // body starts kinematic; BrickWall is the only caller here that switches its bodies to
        // dynamic.
        var go = Obj(name, parent, x, y);
        Box(go, w, h);
        go.AddComponent<SpriteRenderer>().sprite = new Sprite();
        var rb = go.AddComponent<Rigidbody>();
        rb.mass = mass;
        rb.isKinematic = true;
        return rb;
    }

    // chassis and part: x, y, width, height; wheels and part weigh 1.
    static Vehicle Ride(string name, int id, RandomAudio hit, Vector3 stickPos, float wheelR, float[] wheelX, float[] chassis, float mass, int torque, string partName, float[] part, bool engine)
    {
        var v = Add<Vehicle>(name);
        v.vehicleID = id;
        v.VehicleHitPrefab = hit;
        v.stickPos = new[] { stickPos };
        v.gameObject.AddComponent<AudioSource>().clip = Silence();
        // _maxTorque is a private field, so it is written through Set.
        Set(v, "_maxTorque", torque);
        var body = v._pushBody = Body("Chassis", v.transform, chassis[0], chassis[1], chassis[2], chassis[3], mass);
        body.gameObject.AddComponent<VehiclePart>();
        foreach (float x in wheelX)
        {
            // The wheel centre sits at radius plus 0.01, so the wheel's bottom starts just above
            // the root. For the cart, radius 0.25 gives a centre at y 0.26 and a 0.5 by 0.5 box.
            var w = Body("Wheel", v.transform, x, wheelR + 0.01f, wheelR * 2, wheelR * 2, 1).gameObject;
            var wheel = w.AddComponent<VehicleWheel>();
            wheel._normal = new Sprite();
            wheel._blured = new Sprite();
            // Each wheel hinges to the chassis body, while the held part below is welded to it
            // with a FixedJoint.
            w.AddComponent<HingeJoint>().connectedBody = body;
        }
        var p = Body(partName, v.transform, part[0], part[1], part[2], part[3], 1).gameObject;
        p.AddComponent<VehiclePart>().IsEngine = engine;
        p.AddComponent<FixedJoint>().connectedBody = body;
        // Each part's crash sound, which VehiclePart plays when its joint breaks.
        foreach (var vp in v.GetComponentsInChildren<VehiclePart>())
        {
            vp.gameObject.AddComponent<AudioSource>();
            vp.gameObject.AddComponent<RandomAudio>().clips = new[] { Silence() };
        }
        return Prefab(v);
    }

    static Props Prop(string name, int id)
    {
        var p = Add<Props>(name);
        p.propID = id;
        return p;
    }

    static Props BrickWall()
    {
        var p = Prop("BrickWall", 0);
        var sound = Sound("BrickSound", p.transform);
        for (int i = 0; i < 6; i++)
        {
            // Six 1 by 0.5 bricks, with brick i spanning y 0.5i to 0.5i + 0.5. They stack touching
            // up to a height of 3, and all share one sound.
            var b = Body("Brick", p.transform, 0, 0.25f + 0.5f * i, 1, 0.5f, 2);
            b.isKinematic = false;
            b.gameObject.AddComponent<Bricks>().brickSound = sound;
        }
        return Prefab(p);
    }

    static Props Fan()
    {
        var p = Prop("Fan", 6);
        // The post spans y 0 to 3. The blade pivot sits at its top, with one blade 1 above the
        // pivot and one 1 below.
        Box(Obj("Post", p.transform, 0, 1.5f), 0.3f, 3);
        var blades = Obj("Blades", p.transform, 0, 3);
        blades.AddComponent<Fan>();
        blades.AddComponent<AudioSource>().clip = Silence();
        blades.AddComponent<TimeScaleDependedAudio>();
        Box(Obj("Blade", blades.transform, 0, 1), 0.3f, 1.2f);
        Box(Obj("Blade", blades.transform, 0, -1), 0.3f, 1.2f);
        return Prefab(p);
    }

    static Props Saw()
    {
        var p = Prop("Saw", 8);
        // The pivot is 8 up and the blade hangs 6 below it, so the blade sits at y 2.
        var pivot = Obj("Pivot", p.transform, 0, 8);
        pivot.AddComponent<Pendulum>();
        Box(Obj("Blade", pivot.transform, 0, -6), 1, 1);
        return Prefab(p);
    }

    static Props FitBall()
    {
        var p = Prop("FitBall", 3);
        // A non-kinematic body of mass 25 whose 1.5 box, centred at 0.75, rests on the root's y 0.
        p.gameObject.AddComponent<Rigidbody>().mass = 25;
        Box(p.gameObject, 1.5f, 1.5f, 0.75f);
        p.gameObject.AddComponent<FitBallBouncy>();
        return Prefab(p);
    }

    // A stickman of 14 parts, each a direct child of the root, jointed to its parent part.
    static Stickman Character(int index)
    {
        var man = Add<Stickman>("Character" + index);
        var t = man.transform;
        var bodies = new Rigidbody[14];
        var hands = new Transform[2];
        for (int i = 0; i < 14; i++)
        {
            // Feet move 0.1 forward on x; every other part is centred at x 0 at its PartY height.
            var go = Obj(PartNames[i], t, PartNames[i].StartsWith("foot") ? 0.1f : 0, PartY[i]);
            var rb = bodies[i] = go.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            var sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = new Sprite();
            sr.color = Colours[index];
            // The head, index 3, is 0.4 wide, and every other part is 0.25.
            Box(go, i == 3 ? 0.4f : 0.25f, PartH[i]);
            go.AddComponent<StickmanPart>().Name = PartNames[i];
            // spine1 has no parent, so it gets no joint.
            if (PartParent[i] >= 0)
                go.AddComponent<HingeJoint>().connectedBody = bodies[PartParent[i]];
            var sounds = Obj("sounds", go.transform);
            Sound("hit", sounds.transform);
            Sound("break", sounds.transform);
            Add<SpriteRenderer>("bone", go.transform).sprite = new Sprite();
            // The lower arms, 5 and 7, get hand holders. In integer division 5 / 6 is 0 and 7 / 6
            // is 1, which fills Holders[0] and Holders[1].
            if (i == 5 || i == 7)
                hands[i / 6] = Obj("Holder", go.transform, 0, -0.2f).transform;
        }
        man.Holders = hands;
        man.ArrowEnd = Obj("ArrowEnd", t, 0.3f, 1.3f).transform;
        // ArrowStart is a child of ArrowEnd, so it sits at (0.3 − 1.9, 1.3 − 0.6) = (−1.6, 0.7)
        // from the root.
        man.ArrowStart = Obj("ArrowStart", man.ArrowEnd, -1.9f, -0.6f).transform;
        man.ScreamSound = man.gameObject.AddComponent<AudioSource>();
        man.ScreamSound.clip = Silence();
        man.OuchSound = Sound("OuchSound", t);
        man.stickPos = new[] { new Vector3(0, 0.05f, 0), new Vector3(0, 0.05f, 0), new Vector3(0, 0.05f, 0) };
        return Prefab(man);
    }
}
