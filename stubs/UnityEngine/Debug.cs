// Stands in for the Unity engine's Debug log: messages go to standard error (standard output is the host's).
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		internal static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}
}
