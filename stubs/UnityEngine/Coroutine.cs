// Stands in for the Unity engine's coroutine yields: YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	// Scaled time: does not finish while Time.timeScale is 0.
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;
		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	// A running coroutine; yielding it waits until it has finished.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_owner;
		internal IEnumerator m_routine;
		internal string m_name;      // set when started by name
		internal int m_mode;         // 0 next frame, 1 seconds, 2 end of frame, 3 nested coroutine, 4 web request
		internal double m_until;     // mode 1: Time.time to reach
		internal int m_frame;        // frame of the last step; mode 2: frame whose end resumes it
		internal Coroutine m_child;  // mode 3
		internal WWW m_www;          // mode 4
		internal bool m_done;
		internal readonly List<Coroutine> m_waiters = new List<Coroutine>();
	}
}
