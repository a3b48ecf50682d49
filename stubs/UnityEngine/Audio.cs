// Stand-in for Unity's AudioSource and AudioClip (only AudioManager uses them). No sound is made:
// a source keeps the clip it was last asked to play, so the host and tests can see it.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public bool mute;
		public AudioClip lastPlayedClip;

		public void PlayOneShot(AudioClip clip)
		{
			lastPlayedClip = clip;
		}
	}
}
