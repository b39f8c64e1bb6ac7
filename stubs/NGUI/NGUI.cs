// Stand-in for NGUI: the labels, sprites, position and scale tweens and debug log the game's scripts use.
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = string.Empty;
    public Color color = Color.white;
}

public class UISprite : MonoBehaviour { }

public static class NGUIDebug
{
    public static void Log(string text) { Debug.Log(text); }
}

[System.Serializable]
public class EventDelegate
{
    public MonoBehaviour target;
    public string methodName;

    public EventDelegate() { }

    public EventDelegate(MonoBehaviour target, string methodName)
    {
        this.target = target;
        this.methodName = methodName;
    }

    public void Execute() { target.SendMessage(methodName); }
}

/// <summary>
/// Plays only when PlayForward is called, on Time.deltaTime; onFinished runs when it reaches the end.
/// </summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float factor;
    bool playing;

    public void PlayForward() { playing = true; }

    public void ResetToBeginning()
    {
        factor = 0;
        Sample(0);
    }

    protected void Update()
    {
        if (!playing)
            return;
        // With Time.timeScale at 0 the factor stops and onFinished never runs; NGUI tweens ignore
        // time scale by default.
        factor = duration > 0 ? Mathf.Clamp01(factor + Time.deltaTime / duration) : 1;
        Sample(factor);
        if (factor < 1)
            return;
        playing = false;
        foreach (EventDelegate d in onFinished)
            d.Execute();
    }

    protected virtual void Sample(float f) { }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    /// <summary>
    /// This stub interpolates linearly; NGUI first passes the factor through the tweener's
    /// animation curve.
    /// </summary>
    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}
