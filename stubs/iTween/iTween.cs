// Stand-in for iTween: the tweens the game's scripts start, run by the engine stand-in's frame loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutQuad, easeOutExpo }
    public enum LoopType { none, loop, pingPong }

    string kind, onupdate;
    object from, to;
    float time = 1f, delay, t;
    EaseType ease = EaseType.easeOutExpo;
    LoopType loop;
    bool back;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Hashtable h = new Hashtable();
        h.Add("to", position);
        h.Add("time", time);
        Launch(target, "move", h);
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, "shake", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        // A new tween replaces a running one of the same kind (and same onupdate) on the target.
        foreach (iTween old in target.GetComponentsInChildren<iTween>())
            if (old.gameObject == target && old.kind == kind && old.onupdate == (string)args["onupdate"])
                Destroy(old);
        iTween tw = target.AddComponent<iTween>();
        Transform tr = target.transform;
        tw.kind = kind;
        tw.from = kind == "move" ? tr.position : kind == "rotate" ? tr.eulerAngles : kind == "shake" ? tr.localEulerAngles : args["from"];
        tw.to = kind == "rotate" ? args["rotation"] : kind == "shake" ? args["amount"] : args["to"];
        tw.onupdate = (string)args["onupdate"];
        // Only time, delay, easetype and looptype are read besides the targets; other keys such as
        // oncomplete are ignored, unlike iTween.
        if (args.ContainsKey("time")) tw.time = Convert.ToSingle(args["time"]);
        if (args.ContainsKey("delay")) tw.delay = Convert.ToSingle(args["delay"]);
        if (args.ContainsKey("easetype")) tw.ease = (EaseType)args["easetype"];
        if (args.ContainsKey("looptype")) tw.loop = (LoopType)args["looptype"];
        tw.t = -tw.delay;
    }

    void Update()
    {
        t += Time.deltaTime;
        if (t < 0)
            return;
        if (t < time)
        {
            Apply(t / time);
            return;
        }
        Apply(1);
        if (loop == LoopType.none)
        {
            Destroy(this);
            return;
        }
        t = -delay;
        back = loop == LoopType.pingPong && kind != "shake" && !back;
    }

    void Apply(float p)
    {
        if (back)
            p = 1 - p;
        float e = ease == EaseType.easeInOutQuad ? (p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p))
            : ease == EaseType.easeOutExpo ? (p >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * p)) : p;
        if (kind == "move")
            transform.position = Vector3.Lerp((Vector3)from, (Vector3)to, e);
        else if (kind == "rotate")
        {
            Vector3 a = (Vector3)from, b = (Vector3)to;
            transform.eulerAngles = new Vector3(Mathf.LerpAngle(a.x, b.x, e), Mathf.LerpAngle(a.y, b.y, e), Mathf.LerpAngle(a.z, b.z, e));
        }
        else if (kind == "shake")
            // A shake swings about the start angle and dies away to it (no random draws, so the
            // game's Random sequence is left alone).
            transform.localEulerAngles = (Vector3)from + (Vector3)to * ((1 - p) * Mathf.Sin(p * 40f));
        else if (from is Color)
            gameObject.SendMessage(onupdate, Color.Lerp((Color)from, (Color)to, e));
        else
            gameObject.SendMessage(onupdate, Mathf.Lerp(Convert.ToSingle(from), Convert.ToSingle(to), e));
    }
}
