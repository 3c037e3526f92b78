// Stands in for the Unity engine's base Object: names, Destroy, DontDestroyOnLoad, Instantiate, and the
// null-equality of destroyed objects.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal string m_name = "";
		internal bool m_destroyed;

		// A component's name is its GameObject's.
		public string name
		{
			get { Component c = this as Component; return c != null && c.m_go != null ? c.m_go.m_name : m_name; }
			set { Component c = this as Component; if (c != null && c.m_go != null) c.m_go.m_name = value; else m_name = value; }
		}

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object other) { return (other == null || other is Object) && this == (other as Object); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Takes effect at the end of the frame.
		public static void Destroy(Object obj) { Engine.Destroy(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.m_go;
			if (g != null) g.transform.RootTransform().m_go.m_keep = true;
		}

		// The objects of the type on the active objects of the scene.
		public static Object[] FindObjectsOfType(System.Type type)
		{
			System.Collections.Generic.List<Object> found = new System.Collections.Generic.List<Object>();
			foreach (GameObject g in Engine.objects)
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) found.Add(g);
				foreach (Component c in g.m_comps) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Instantiate(original, position, rotation);
		}
	}
}
