// Stands in for the Unity engine's Transform: the parent/child tree and local/world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_children = new List<Transform>();
		internal Vector3 m_lp;
		internal Quaternion m_lr = Quaternion.identity;
		internal Vector3 m_ls = Vector3.one;

		internal Transform() { }

		public Vector3 localPosition { get { return m_lp; } set { m_lp = value; } }
		public Quaternion localRotation { get { return m_lr; } set { m_lr = value; } }
		public Vector3 localScale { get { return m_ls; } set { m_ls = value; } }

		public Vector3 position
		{
			get { return m_parent == null ? m_lp : m_parent.TransformPoint(m_lp); }
			set { m_lp = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_lr : m_parent.rotation * m_lr; }
			set { m_lr = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		// The scales up the parent chain multiplied (no skew).
		internal Vector3 lossyScale { get { return m_parent == null ? m_ls : Vector3.Scale(m_parent.lossyScale, m_ls); } }

		internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0f ? 0f : q.x / s.x, s.y == 0f ? 0f : q.y / s.y, s.z == 0f ? 0f : q.z / s.z);
		}

		// Moves along the object's own axes (scale not applied).
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		public Transform parent { get { return m_parent; } set { SetParent(value, true); } }

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_parent)) return;
			if (parent != null && parent.IsChildOf(this)) return;
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			Engine.ChangeActive(m_go, delegate
			{
				if (m_parent != null) m_parent.m_children.Remove(this);
				m_parent = parent;
				if (parent != null) parent.m_children.Add(this);
			});
			if (!worldPositionStays) return;
			position = wp;
			rotation = wr;
			Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
			m_ls = new Vector3(ps.x == 0f ? 0f : ws.x / ps.x, ps.y == 0f ? 0f : ws.y / ps.y, ps.z == 0f ? 0f : ws.z / ps.z);
		}

		internal Transform RootTransform() { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; }

		// True for this transform itself and for any transform below the given one.
		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_parent) if (ReferenceEquals(t, parent)) return true;
			return false;
		}

		public int childCount { get { return m_children.Count; } }

		// "a/b" walks down by child names. On a placeholder a missing child is made blank.
		public Transform Find(string name)
		{
			Transform cur = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in cur.m_children) if (c.m_go.m_name == part) { next = c; break; }
				if (next == null)
				{
					if (!cur.m_go.m_placeholder) return null;
					next = Engine.Placeholder(part, cur.m_go.m_asset).m_transform;
					next.m_parent = cur;
					cur.m_children.Add(next);
				}
				cur = next;
			}
			return cur;
		}

		// By index, like Unity, so children moved away during the loop are skipped rather than failing.
		public IEnumerator GetEnumerator()
		{
			for (int i = 0; i < m_children.Count; i++) yield return m_children[i];
		}
	}
}
