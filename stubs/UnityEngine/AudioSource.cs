// Stand-in for Unity's engine: a sound player; there is no sound device here, so it only keeps the clip it last played.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void PlayOneShot(AudioClip clip)
		{
			this.clip = clip;
		}
	}
}
