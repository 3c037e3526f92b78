// Stands in for UnityEngine.AudioSource, AudioClip and AudioListener: a source keeps its clip and settings and
// reports playing for the clip's length (on real time, as sound is not slowed by Time.timeScale); nothing sounds.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		// The setter is the host's (Unity reads the length from the sound data).
		public float length { get; set; } = 1f;
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		private bool m_Playing;
		private float m_Start;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }

		// True after Play for the clip's length, until Stop; a looping source keeps playing.
		public bool isPlaying
		{
			get
			{
				if (m_Playing && !loop && (clip == null || Time.realtimeSinceStartup - m_Start >= clip.length))
				{
					m_Playing = false;
				}
				return m_Playing;
			}
		}

		public void Play()
		{
			m_Playing = clip != null;
			m_Start = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			m_Playing = false;
		}
	}
}
