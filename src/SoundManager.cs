using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the sound effects by clip name. Clips are loaded from Resources/Sound on first use and
/// kept.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	private AudioSource audioSource;
	private Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	void Awake()
	{
		audioSource = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the named clip once, over any effect still playing.
	/// </summary>
	public void PlayEffect(string name, float volume = 1f)
	{
		AudioClip clip;
		if (!clips.TryGetValue(name, out clip))
		{
			clip = Resources.Load<AudioClip>("Sound/" + name);
			clips[name] = clip;
		}
		audioSource.PlayOneShot(clip, volume);
	}
}
