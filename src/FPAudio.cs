using UnityEngine;

/// <summary>
/// The stage's sound player, through the AudioSource on its object.
/// </summary>
public class FPAudio : MonoBehaviour
{
	private static AudioSource sfxSource;

	// Start is called before the first frame update
	void Start()
	{
		sfxSource = GetComponent<AudioSource>();
	}

	public static void PlaySfx(AudioClip sfxClip)
	{
		sfxSource.PlayOneShot(sfxClip);
	}
}
