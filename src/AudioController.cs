/*
 * Plays the button click once through the AudioSource on the same object; instance finds the
 * scene's controller on first use and caches it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{
	static private AudioController g_instance = null;

	[SerializeField]
	private AudioClip buttonSound;

	static public AudioController instance
	{
		get
		{
			if (g_instance == null)
				g_instance = GameObject.FindObjectOfType<AudioController>();

			return g_instance;
		}
	}

	public void PlayButtonSound()
	{
		GetComponent<AudioSource>().PlayOneShot(buttonSound);
	}
}
