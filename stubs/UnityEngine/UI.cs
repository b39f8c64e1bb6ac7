// Stand-in for Unity's UI, events, event system and scene manager parts that the scripts use.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    /// <summary>
    /// Only AddListener and Invoke; Unity's UnityEvent also has RemoveListener and
    /// RemoveAllListeners.
    /// </summary>
    public class UnityEvent
    {
        readonly List<UnityAction> _calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => _calls.Add(call);
        public void Invoke()
        {
            foreach (var call in _calls.ToArray())
                call();
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.LoadLater(sceneName);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public sealed class Text : Graphic
    {
        public string text = string.Empty;
    }

    public sealed class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public sealed class Button : Behaviour
    {
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }
}
