// Stand-in for UnityEngine's AudioClip and AudioSource: state only, nothing is heard.
namespace UnityEngine {
	public class AudioClip : Object { }

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		// A one-shot overlaps whatever plays and changes no state.
		public void PlayOneShot(AudioClip clip) { }
	}
}
