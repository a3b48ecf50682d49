using System;
using UnityEngine;

/// <summary>
/// Sound effects by index (sounds[index]) while GlobalOption.enableSound is on, and the
/// background music switched by SetMusicEnable.
/// </summary>
[Serializable]
public class AudioManager : MonoBehaviour
{
	[NonSerialized]
	public static AudioManager singleTon;
	public AudioClip[] sounds;
	public AudioSource soundSource;
	public AudioSource musicSource;

	public virtual void Awake () {
		if(!singleTon) {
			singleTon = this;
			DontDestroyOnLoad(gameObject);
		} else if(singleTon != this) {
			Destroy(gameObject);
			return;
		}
		if(!soundSource) soundSource = gameObject.AddComponent<AudioSource>();
		if(musicSource) musicSource.mute = !GlobalOption.enableMusic;
	}

	/// <summary>
	/// An index outside sounds plays nothing.
	/// </summary>
	public static void PlaySound (int index) {
		if(!singleTon || !GlobalOption.enableSound) return;
		if(singleTon.sounds == null || index < 0 || index >= singleTon.sounds.Length) return;
		singleTon.soundSource.PlayOneShot(singleTon.sounds[index]);
	}

	/// <summary>
	/// Sets and saves the music option.
	/// </summary>
	public virtual void SetMusicEnable (bool enable) {
		GlobalOption.enableMusic = enable;
		if(musicSource) musicSource.mute = !enable;
		GlobalOption.SaveAll();
	}
}
