// Stands in for the Unity engine's Component and Behaviour: parts attached to a GameObject, and the ones that can
// be enabled or disabled.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_go;
		public GameObject gameObject { get { return m_go; } }
		public Transform transform { get { return m_go.m_transform; } }
		public string tag { get { return m_go.tag; } set { m_go.tag = value; } }
		public T GetComponent<T>() { return m_go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return m_go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_go.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		internal bool m_enabled = true;
		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (this is MonoBehaviour b) { if (value) Engine.Activate(b); else Engine.Deactivate(b); }
			}
		}
	}
}
