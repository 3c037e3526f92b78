// Stands in for the Unity engine's Application: level loading, URLs (recorded), quit, data folder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static partial class Application
	{
		public static List<string> openedURLs = new List<string>();
		public static bool quitRequested;
		internal static string s_loadedLevelName = "";

		public static string loadedLevelName { get { return s_loadedLevelName; } }
		public static bool isPlaying { get { return true; } }
		public static int targetFrameRate { get; set; } = -1;

		// The folder named by GAME_DATA_DIR (default: a folder under the user's home), created if missing.
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir)) dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		// Takes effect at the end of the frame.
		public static void LoadLevel(string name) { Engine.s_pendingLevel = name; }

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
		}

		public static void Quit()
		{
			quitRequested = true;
			Console.WriteLine("Quit");
		}
	}
}
