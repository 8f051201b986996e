// Stand-in for the Unity engine (UnityEngine.dll): audio, as plain holders; nothing is heard. A clip is
// silent with a name and a length; a source keeps what is set on it, and Play and Stop set isPlaying.
namespace UnityEngine {
	public class AudioClip : Object {
		public float length { get; private set; }
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public class AudioReverbFilter : Behaviour { }
}
