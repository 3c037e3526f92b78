// Stands in for the Unity engine's Resources: Load gives a blank placeholder asset of the asked type, named by its path.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<(string, Type), Object> s_loaded = new Dictionary<(string, Type), Object>();

		internal static void Clear() { s_loaded.Clear(); }

		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (!s_loaded.TryGetValue((path, systemTypeInstance), out o) || o == null)
				s_loaded[(path, systemTypeInstance)] = o = Engine.Blank(path, systemTypeInstance, true);
			return o;
		}
	}
}
