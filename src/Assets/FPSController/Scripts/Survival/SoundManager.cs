/*
 * Plays named sounds from an editor-set array of AudioSources, with the manager found in the scene
 * on first use and cached.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	private static SoundManager _instance;
	public AudioSource[] sounds;

	public static SoundManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<SoundManager>();
			return _instance;
		}
	}

	/// <summary>
	/// Проиграть звук с этим именем в точке 
	/// </summary>
	public void PlaySoundAt(string soundName, Transform at, bool oneShot)
	{
		// Every source whose object name matches is moved to the target and played, so duplicate
		// names all play; with no match nothing happens.
		foreach (AudioSource sound in sounds)
		{
			if (sound.name == soundName)
			{
				sound.transform.position = at.position;
				if (oneShot)
					sound.PlayOneShot(sound.clip);
				else
					sound.Play();
			}
		}
	}
}
