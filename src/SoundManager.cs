using UnityEngine;

/// <summary>
/// Plays the sound effects by clip name, loaded from Resources/Sound.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	private AudioSource audioSource;

	void Awake()
	{
		audioSource = gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the named clip once, over any effect still playing.
	/// </summary>
	public void PlayEffect(string name, float volume = 1f)
	{
		audioSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name), volume);
	}
}
