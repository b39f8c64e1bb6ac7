/*
 * Drives the built scene from text commands. Each command finds a component by object name,
 * invokes it or runs frames, and then reports which on-screen texts changed. Holdable stores down
 * and up events plus whether it is held, and the hold and release commands rely on it.
 * HostCommands remembers the last text of every Text, UILabel and TextMesh it found, keyed by
 * component reference, so each scan prints only new or changed values.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Something the player presses and lets go, such as the power bar.
/// </summary>
public class Holdable : MonoBehaviour
{
    public UnityEvent down = new UnityEvent();
    public UnityEvent up = new UnityEvent();
    public bool pressed;
}

/// <summary>
/// The player's commands, one a line; each answers with the texts that changed on screen.
/// </summary>
public class HostCommands
{
    /// <summary>
    /// Keyed by reference, so two components with the same name or the same text are tracked
    /// separately.
    /// </summary>
    Dictionary<Component, string> shown = new Dictionary<Component, string>(ReferenceEqualityComparer.Instance);

    public HostCommands()
    {
        // Runs one frame and a scan whose output is dropped, so the first command reports only
        // what it changes.
        Engine.Frame();
        Scan(null, new List<string>());
    }

    public List<string> Execute(string line)
    {
        var output = new List<string>();
        // Splits at the first space only. For example, "tap Pack1" gives the command tap and the
        // argument Pack1, and a blank line gives the empty command.
        var words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "tap":
                var button = Find<Button>(arg);
                if (button == null)
                    return Say("not found: " + arg);
                Safely(button.onClick.Invoke);
                break;
            case "hold":
            case "release":
                var held = Find<Holdable>(arg);
                if (held == null)
                    return Say("not found: " + arg);
                // As in Unity, a let-go reaches only an object that is held.
                bool down = words[0] == "hold";
                if (down || held.pressed)
                    Safely((down ? held.down : held.up).Invoke);
                // The flag is set either way, so a second hold fires down again.
                held.pressed = down;
                break;
            case "click":
                var target = Find<Transform>(arg);
                if (target == null)
                    return Say("not found: " + arg);
                target.SendMessage("OnMouseDown");
                break;
            case "key":
                if (!System.Enum.TryParse(arg, true, out KeyCode key))
                    return Say("bad key: " + arg);
                Engine.PressKey(key);
                break;
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
                    return Say("bad number: " + arg);
                // Runs frames until unscaled time reaches the end, printing each frame's changes
                // stamped with the time, as in [3.50]. Zero or negative seconds run no frame and
                // return nothing.
                float end = Time.unscaledTime + seconds;
                while (Time.unscaledTime < end - 1e-4f)
                {
                    Engine.Frame();
                    Scan("[" + Time.unscaledTime.ToString("F2", CultureInfo.InvariantCulture) + "] ", output);
                }
                return output;
            case "look":
                // Forgetting what was shown makes every current text print again.
                shown.Clear();
                Scan(string.Empty, output);
                return output;
            // Blank lines and quit return at once, without running a frame.
            case "":
            case "quit":
                return output;
            default:
                return Say("unknown command: " + words[0]);
        }
        // Every acting command is followed by exactly one frame before the scan.
        Engine.Frame();
        Scan(string.Empty, output);
        return output;
    }

    static List<string> Say(string text) => new List<string> { text };

    static T Find<T>(string name) where T : Component => Object.FindObjectsOfType<T>().FirstOrDefault(c => c.name == name);

    // A handler that throws is logged, as Unity does, and the game goes on.
    static void Safely(System.Action action)
    {
        try
        {
            action();
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    // Prints each visible, non-empty text whose value is new since the last scan.
    void Scan(string prefix, List<string> output)
    {
        var now = new Dictionary<Component, string>(ReferenceEqualityComparer.Instance);
        var texts = Object.FindObjectsOfType<Text>().Select(t => ((Component)t, t.text))
            .Concat(Object.FindObjectsOfType<UILabel>().Select(l => ((Component)l, l.text)))
            .Concat(Object.FindObjectsOfType<TextMesh>().Select(m => ((Component)m, m.text)));
        foreach (var (c, raw) in texts)
        {
            // Removes tags non-greedily, so <b>BEST</b> becomes BEST, and turns newlines into
            // spaces.
            string text = Regex.Replace(raw ?? string.Empty, "<.*?>", string.Empty).Replace('\n', ' ');
            if (text.Length == 0)
                continue;
            // Empty texts are left out of the new map, so a text that clears and later returns to
            // its old value prints again.
            now[c] = text;
            if (!shown.TryGetValue(c, out var old) || old != text)
                output.Add(prefix + c.name + ": " + text);
        }
        // Swapping in the new map drops any text that was not found in this scan.
        shown = now;
    }
}
