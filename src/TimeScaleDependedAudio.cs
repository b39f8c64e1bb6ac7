/*
 * Keeps the AudioSource pitch at Time.timeScale times Pitch every frame, so the sound slows in
 * slow motion. The AudioSource component is looked up once and then cached.
 */
using UnityEngine;

public class TimeScaleDependedAudio : MonoBehaviour {


	#region Components

	private AudioSource _audio;
	public AudioSource AudioSource {
		get {
			return _audio ?? (_audio = GetComponent<AudioSource>());
		}
	}

	#endregion


	#region PROPS

	public float Pitch = 1.0f;

	#endregion


	#region UNITY

	protected virtual void Awake() {

	}

	protected virtual void Update () {
		if (AudioSource.pitch == Time.timeScale * Pitch)
			return;

		AudioSource.pitch = Time.timeScale * Pitch;
	}

	#endregion

}
