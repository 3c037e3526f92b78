// Stands in for UnityEngine.Animation, AnimationState, AnimationClip, AnimationCullingType and Animator:
// clips are played by name and report playing for their length (1 s unless set) on scaled time (Time.time);
// nothing is posed. A clip name the animation does not hold gets a blank 1 s clip (missing art).
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1
	}

	public class AnimationClip : Object
	{
		// The setter is the host's (Unity derives the length from the clip's curves).
		public float length { get; set; } = 1f;
	}

	public class AnimationState
	{
		private bool m_Enabled;
		private float m_Time;
		private float m_Since;
		private float m_Speed = 1f;

		internal AnimationState(string name, AnimationClip clip)
		{
			this.name = name;
			this.clip = clip;
		}

		public string name { get; set; }
		public AnimationClip clip { get; private set; }
		public int layer { get; set; }
		public float weight { get; set; }

		public float length
		{
			get { return clip.length; }
		}

		public float speed
		{
			get { return m_Speed; }
			set
			{
				Rebase();
				m_Speed = value;
			}
		}

		// Seconds into the clip: set by hand or running with Time.time while the state plays.
		public float time
		{
			get { return m_Enabled ? m_Time + (Time.time - m_Since) * m_Speed : m_Time; }
			set
			{
				m_Time = value;
				m_Since = Time.time;
			}
		}

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		// A state plays while enabled; it ends (and is disabled) when its time passes its length.
		public bool enabled
		{
			get
			{
				if (m_Enabled && (m_Speed >= 0f ? time >= length : time <= 0f))
				{
					m_Enabled = false;
					m_Time = 0f;
				}
				return m_Enabled;
			}
			set
			{
				Rebase();
				m_Enabled = value;
			}
		}

		private void Rebase()
		{
			m_Time = time;
			m_Since = Time.time;
		}

		internal void Start()
		{
			m_Time = 0f;
			m_Since = Time.time;
			m_Enabled = true;
			weight = 1f;
		}

		internal void Stop()
		{
			m_Enabled = false;
			m_Time = 0f;
			weight = 0f;
		}

		internal AnimationState Copy()
		{
			AnimationState copy = new AnimationState(name, clip);
			copy.layer = layer;
			copy.m_Speed = m_Speed;
			return copy;
		}

		// AnimationState is a tracked reference in Unity: it tests true while it exists.
		public static implicit operator bool(AnimationState state)
		{
			return state != null;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		// Which Animation owns which state list: a copy of the object (Instantiate) shares the list it was copied
		// with, and gets its own copy of those states on first use.
		private static readonly ConditionalWeakTable<Animation, List<AnimationState>> s_Owned = new ConditionalWeakTable<Animation, List<AnimationState>>();

		private List<AnimationState> m_States;

		public AnimationCullingType cullingType { get; set; } = AnimationCullingType.BasedOnRenderers;

		private List<AnimationState> States
		{
			get
			{
				List<AnimationState> states;
				if (!s_Owned.TryGetValue(this, out states))
				{
					states = new List<AnimationState>();
					if (m_States != null)
					{
						foreach (AnimationState state in m_States)
						{
							states.Add(state.Copy());
						}
					}
					m_States = states;
					s_Owned.Add(this, states);
				}
				return states;
			}
		}

		private AnimationState Find(string name)
		{
			foreach (AnimationState state in States)
			{
				if (state.name == name)
				{
					return state;
				}
			}
			return null;
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState state = Find(name);
				if (state == null)
				{
					AnimationClip blank = new AnimationClip();
					blank.name = name;
					state = new AnimationState(name, blank);
					States.Add(state);
				}
				return state;
			}
		}

		// Plays the default clip, here the first one held; false when there is none.
		public bool Play()
		{
			return States.Count > 0 && Play(States[0].name);
		}

		// Stops the other states of the clip's layer; a clip already playing goes on, any other starts from 0.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			foreach (AnimationState other in States)
			{
				if (other != state && other.layer == state.layer)
				{
					other.Stop();
				}
			}
			if (!state.enabled)
			{
				state.Start();
			}
			return true;
		}

		// No blending is computed: the fade ends at once.
		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState state in States)
			{
				state.Stop();
			}
		}

		public void Rewind(string name)
		{
			this[name].time = 0f;
		}

		// Applies the current pose of the playing states; there is no pose to apply.
		public void Sample()
		{
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(States).GetEnumerator();
		}
	}

	public class Animator : Behaviour
	{
		// The state last played (nothing is posed).
		internal string playing;

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			playing = stateName;
		}
	}
}
