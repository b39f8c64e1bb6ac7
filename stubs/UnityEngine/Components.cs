// Stand-in for Unity's rendering and audio components; nothing is drawn or heard, their state is kept.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    public class Sprite : Object { }

    public sealed class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public sealed class TextMesh : Component
    {
        public string text = string.Empty;
        public Color color = Color.white;
    }

    public sealed class ParticleSystem : Component
    {
        public void Play() { }
        public void Stop() { }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        /// <summary>
        /// This stub fits only an unrotated orthographic camera: at 1920x1080 and size 5, a point 2
        /// units right of the camera lands at x 1176. Unity also applies rotation and perspective.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var d = position - transform.position;
            float half = orthographicSize;
            return new Vector3(Screen.width / 2f + d.x / half * Screen.height / 2f, Screen.height / 2f + d.y / half * Screen.height / 2f, d.z);
        }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool mute;
        float _until;

        public bool isPlaying => Time.unscaledTime < _until;
        public void Play() => _until = clip == null ? 0f : Time.unscaledTime + clip.length;
        public void Stop() => _until = 0f;
    }
}
