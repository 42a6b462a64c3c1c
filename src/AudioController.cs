using UnityEngine;

public enum SoundEnum
{
	soundButtonClick,
}

/// <summary>
/// Plays sounds on audio sources: UI sounds from Resources/Sounds on its own object, other clips on
/// the object or at the place asked for.
/// </summary>
public class AudioController : MonoBehaviour {
	
	private static AudioController sharedInstance;
	
	public static AudioController instance
	{
		get
		{
			if (sharedInstance == null)
			{
				sharedInstance = new GameObject("AudioController").AddComponent<AudioController>();
			}
			return sharedInstance;
		}
	}
	
	public AudioSource PlayUISound(SoundEnum sound, float volume)
	{
		return PlaySound(Resources.Load<AudioClip>("Sounds/" + sound), gameObject, volume);
	}
	
	public AudioSource PlaySound(AudioClip clip, GameObject target, float volume)
	{
		AudioSource audioSource = target.AddComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.volume = volume;
		audioSource.Play();
		return audioSource;
	}
	
	public AudioSource PlayWeaponSound(AudioClip[] clips, Vector3 position, float volume)
	{
		GameObject soundObject = new GameObject("WeaponSound");
		soundObject.transform.position = position;
		return PlaySound(clips[Random.Range(0, clips.Length)], soundObject, volume);
	}
}
