using UnityEngine;

/// <summary>
/// Plays one of its clips at random, and nothing while sound is off.
/// </summary>
public class RandomAudio : MonoBehaviour
{
    public AudioClip[] clips;
    private AudioSource _source;

    void Awake()
    {
        _source = GetComponent<AudioSource>();
    }

    public void Play(float volume)
    {
        if (!GameConfig.instance.sound)
            return;
        _source.clip = clips[Random.Range(0, clips.Length)];
        _source.volume = volume;
        _source.Play();
    }
}
