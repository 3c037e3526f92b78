// Stands in for UnityEngine.Input, Touch, TouchPhase and KeyCode: the host sets the mouse and keys (SetMouse,
// SetKey); the game reads them. The host taps with the mouse, so there are no touches.
// Frame to frame: the engine's Step (Engine.cs) calls Input.NextFrame() at the start of each frame, which takes
// the state the host has set as this frame's and keeps the previous frame's, so that GetMouseButtonDown/Up and
// GetKeyUp are true during the first frame after the held state changed. Engine.Reset calls Input.Clear().
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		RightArrow = 275,
		LeftArrow = 276
	}

	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		// What the host has set.
		private static Vector3 s_HostMouse;
		private static bool s_HostButton;
		private static readonly HashSet<KeyCode> s_HostKeys = new HashSet<KeyCode>();

		// This frame's and the previous frame's state.
		private static Vector3 s_Mouse;
		private static bool s_Button;
		private static bool s_ButtonBefore;
		private static HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
		private static HashSet<KeyCode> s_KeysBefore = new HashSet<KeyCode>();
		private static readonly Touch[] s_Touches = new Touch[0];

		// Host: the mouse position in screen pixels and whether the left button is held.
		public static void SetMouse(Vector3 position, bool buttonHeld)
		{
			s_HostMouse = position;
			s_HostButton = buttonHeld;
		}

		// Host: whether a key is held (Escape is the back key).
		public static void SetKey(KeyCode key, bool held)
		{
			if (held)
			{
				s_HostKeys.Add(key);
			}
			else
			{
				s_HostKeys.Remove(key);
			}
		}

		internal static void NextFrame()
		{
			s_Mouse = s_HostMouse;
			s_ButtonBefore = s_Button;
			s_Button = s_HostButton;
			s_KeysBefore = s_Keys;
			s_Keys = new HashSet<KeyCode>(s_HostKeys);
		}

		internal static void Clear()
		{
			s_HostMouse = new Vector3(0f, 0f, 0f);
			s_HostButton = false;
			s_HostKeys.Clear();
			s_Mouse = new Vector3(0f, 0f, 0f);
			s_Button = false;
			s_ButtonBefore = false;
			s_Keys = new HashSet<KeyCode>();
			s_KeysBefore = new HashSet<KeyCode>();
		}

		public static Vector3 mousePosition
		{
			get { return s_Mouse; }
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_Button;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_Button && !s_ButtonBefore;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !s_Button && s_ButtonBefore;
		}

		// Key names as Unity spells them ("left", "right", "escape").
		public static bool GetKey(string name)
		{
			return s_Keys.Contains(KeyFromName(name));
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !s_Keys.Contains(key) && s_KeysBefore.Contains(key);
		}

		public static int touchCount
		{
			get { return s_Touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return s_Touches[index];
		}

		private static KeyCode KeyFromName(string name)
		{
			switch (name)
			{
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "escape": return KeyCode.Escape;
				default: throw new System.ArgumentException("Input Key named: " + name + " is unknown");
			}
		}
	}
}
