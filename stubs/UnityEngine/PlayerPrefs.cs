// Stands in for the Unity engine's PlayerPrefs: small saved values, kept in one file in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, string> s_data; // value prefixed by its kind: "i:" or "s:"

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Data
		{
			get
			{
				if (s_data == null)
					s_data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
				return s_data;
			}
		}

		internal static void Reload() { s_data = null; }

		static string Get(string key, string kind)
		{
			string v;
			return Data.TryGetValue(key, out v) && v.StartsWith(kind) ? v.Substring(2) : null;
		}

		/// <summary>
		/// Every set writes the whole file at once through Save. Unity keeps changed preferences in
		/// memory until Save is called or the application quits.
		/// </summary>
		static void Set(string key, string value) { Data[key] = value; Save(); }

		public static int GetInt(string key, int defaultValue = 0) { string v = Get(key, "i:"); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, "s:") ?? defaultValue; }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }

		public static void Save()
		{
			string tmp = FilePath + ".tmp";
			File.WriteAllText(tmp, JsonSerializer.Serialize(Data));
			File.Move(tmp, FilePath, true);
		}
	}
}
