// Stands in for the Unity engine's GameObject: active state, layer, tag, components, Find by name or tag.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_comps = new List<Component>();
		internal readonly Transform m_transform;
		internal bool m_active = true;
		internal bool m_placeholder; // blank stand-in for missing art: Find and GetComponent make what is asked
		internal bool m_asset;       // loaded by Resources: not in the scene
		internal bool m_keep;        // DontDestroyOnLoad
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			m_name = name;
			m_transform = new Transform();
			Engine.Attach(this, m_transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active; } }
		public bool activeInHierarchy
		{
			get { return m_active && !m_asset && (m_transform.m_parent == null || m_transform.m_parent.m_go.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (m_active != value) Engine.ChangeActive(this, delegate { m_active = value; });
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.AddComponent(this, typeof(T)); }

		public T GetComponent<T>()
		{
			foreach (Component c in m_comps) if (c is T) return (T)(object)c;
			if (m_placeholder && Engine.CanAdd(typeof(T))) return (T)(object)Engine.AddComponent(this, typeof(T));
			return default(T);
		}

		// Unity's default: only objects active in the hierarchy are searched.
		public T GetComponentInChildren<T>()
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(m_transform, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, List<T> list)
		{
			if (!t.m_go.activeInHierarchy) return;
			foreach (Component c in t.m_go.m_comps) if (c is T) list.Add((T)(object)c);
			foreach (Transform child in t.m_children) Collect(child, list);
		}

		// The first active object with this name.
		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.objects) if (g.m_name == name && g.activeInHierarchy) return g;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject g in Engine.objects) if (g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
	}
}
