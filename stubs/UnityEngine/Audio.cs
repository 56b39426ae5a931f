// Stand-in for Unity's audio (AudioClip, AudioSource, AudioListener): playing state over game time, nothing sounds.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		private float m_fLength;

		public float length { get { return m_fLength; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_fLength = frequency > 0 ? (float)lengthSamples / frequency : 0f;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		private bool m_bPlaying;
		private float m_fStartTime;
		// what PlayOneShot was last given and how often, for hosts and tests
		public AudioClip lastOneShotClip;
		public int oneShotCount;

		// true after Play until Stop, or until the clip's length has passed in game time
		public bool isPlaying
		{
			get
			{
				if (!m_bPlaying || clip == null)
					return false;
				if ((Time.time - m_fStartTime) * Mathf.Abs(pitch) >= clip.length)
					m_bPlaying = false;
				return m_bPlaying;
			}
		}

		public void Play()
		{
			m_bPlaying = clip != null;
			m_fStartTime = Time.time;
		}

		public void Stop()
		{
			m_bPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			lastOneShotClip = clip;
			oneShotCount++;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
