/*
 * Holds the builders both scene files call, and registers the names Gameplay and MenuGame with
 * Engine against their Build methods. Obj makes a named, parented object at a local x, y with z 0.
 * Add, Txt, Label, Btn, Sound and Box build on Obj to attach and set one component, which they
 * return for further setup. Skus and PackCoins line up by index for the three coin packs.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Registers the scenes and holds the small builders both scenes use.
/// </summary>
public static class Scenes
{
    public static readonly string[] Skus = { "coins_500", "coins_1200", "coins_3000" };
    public static readonly long[] PackCoins = { 500, 1200, 3000 };

    public static void Register()
    {
        Engine.RegisterScene("Gameplay", GameplayScene.Build);
        Engine.RegisterScene("MenuGame", MenuScene.Build);
    }

    // The objects that live across scenes, made by whichever scene loads first.
    public static void Persistent()
    {
        // Each service is checked separately, so a scene built after another adds only the
        // services not yet present. The purchase handler also receives the pack skus.
        if (Object.FindObjectOfType<GameConfig>() == null)
            Obj("GameConfig").AddComponent<GameConfig>();
        if (Object.FindObjectOfType<ServiceControl>() == null)
            Obj("ServiceControl").AddComponent<ServiceControl>();
        if (Object.FindObjectOfType<ShowAdmob>() == null)
            Obj("ShowAdmob").AddComponent<ShowAdmob>();
        if (Object.FindObjectOfType<AdManager>() == null)
            Obj("AdManager").AddComponent<AdManager>();
        if (Object.FindObjectOfType<PurchaseInappHandler>() == null)
            Obj("PurchaseInappHandler").AddComponent<PurchaseInappHandler>().products = Skus;
    }

    /// <summary>
    /// 4410 samples at 44100 Hz on one channel, which is a tenth of a second.
    /// </summary>
    public static AudioClip Silence() => AudioClip.Create("silence", 4410, 1, 44100, false);

    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        // With worldPositionStays false, the position set next stays relative to the parent; a
        // null parent puts the object at the scene root.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0) where T : Component => Obj(name, parent, x, y).AddComponent<T>();

    public static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static T Prefab<T>(T c) where T : Component
    {
        Engine.Prefab(c.gameObject);
        return c;
    }

    public static Text Txt(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static UILabel Label(string name, Transform parent, string text = "")
    {
        var l = Add<UILabel>(name, parent);
        l.text = text;
        return l;
    }

    public static Button Btn(string name, Transform parent, UnityAction action) => On(Obj(name, parent), action);

    public static Button On(GameObject go, UnityAction action)
    {
        var b = go.AddComponent<Button>();
        b.onClick.AddListener(action);
        return b;
    }

    public static BoxCollider Box(GameObject go, float w, float h, float cy = 0, bool trigger = false)
    {
        var c = go.AddComponent<BoxCollider>();
        // Width and height go on x and y with a fixed depth of 10 on z, and cy lifts the centre.
        // For example, a box 3 high with cy 1.5 spans 0 to 3.
        c.size = new Vector3(w, h, 10);
        c.center = new Vector3(0, cy, 0);
        c.isTrigger = trigger;
        return c;
    }

    public static RandomAudio Sound(string name, Transform parent = null)
    {
        var go = Obj(name, parent);
        go.AddComponent<AudioSource>();
        var r = go.AddComponent<RandomAudio>();
        r.clips = new[] { Silence() };
        return r;
    }

    // Sets a [SerializeField] private field, as the scene file would.
    public static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
}
