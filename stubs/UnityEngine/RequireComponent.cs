// Stands in for the Unity engine's RequireComponent attribute: AddComponent adds the named component first.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_type;
		public RequireComponent(Type requiredComponent) { m_type = requiredComponent; }
	}
}
