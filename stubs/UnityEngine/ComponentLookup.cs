// Part of the engine stand-in (no Unity counterpart): looks up the components an object really holds, without the
// placeholder rule that makes GetComponent add a missing component on a placeholder object.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class ComponentLookup
	{
		internal static T Get<T>(GameObject go) where T : Component
		{
			foreach (T component in GetAll<T>(go))
			{
				return component;
			}
			return null;
		}

		internal static IEnumerable<T> GetAll<T>(GameObject go) where T : Component
		{
			foreach (Component component in go.m_comps.ToArray())
			{
				if (component is T match)
				{
					yield return match;
				}
			}
		}
	}
}
