// Stands in for UnityEngine.Collider, BoxCollider, CapsuleCollider and PhysicMaterial: shapes kept as data whose
// world bounds (an axis-aligned box through the transform's world position and lossy scale) the raycasts test.
using System.Collections.Generic;

namespace UnityEngine
{
	public class PhysicMaterial : Object
	{
	}

	public class Collider : Component
	{
		private bool m_Enabled = true;

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		public PhysicMaterial material { get; set; }

		// The collider's box in its own space (before the transform): center and size.
		internal virtual Vector3 LocalCenter
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		internal virtual Vector3 LocalSize
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public Bounds bounds
		{
			get { return WorldBounds(transform, LocalCenter, LocalSize); }
		}

		// The rigidbody on this object or the nearest parent, as in Unity.
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = ComponentLookup.Get<Rigidbody>(t.gameObject);
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!m_Enabled || !gameObject.activeInHierarchy)
			{
				return false;
			}
			float distance;
			if (!bounds.IntersectRay(ray, out distance) || distance > maxDistance)
			{
				return false;
			}
			hitInfo.m_Collider = this;
			hitInfo.m_Distance = distance;
			hitInfo.m_Point = ray.GetPoint(distance);
			return true;
		}

		// Every collider of the live objects, in creation order.
		internal static IEnumerable<Collider> All()
		{
			foreach (GameObject go in Engine.Objects)
			{
				foreach (Collider collider in ComponentLookup.GetAll<Collider>(go))
				{
					yield return collider;
				}
			}
		}

		// A local box (center, size) taken through the transform: world position plus the center scaled by the
		// lossy scale (rotation is not applied).
		internal static Bounds WorldBounds(Transform t, Vector3 center, Vector3 size)
		{
			Vector3 s = t.lossyScale;
			float sx = s.x, sy = s.y, sz = s.z;
			Vector3 pos = t.position;
			return new Bounds(new Vector3(pos.x + center.x * sx, pos.y + center.y * sy, pos.z + center.z * sz),
				new Vector3(System.Math.Abs(size.x * sx), System.Math.Abs(size.y * sy), System.Math.Abs(size.z * sz)));
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);
		public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override Vector3 LocalSize
		{
			get { return size; }
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = new Vector3(0f, 0f, 0f);
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		// The axis the capsule runs along: 0 = X, 1 = Y, 2 = Z.
		public int direction { get; set; } = 1;

		internal override Vector3 LocalCenter
		{
			get { return center; }
		}

		internal override Vector3 LocalSize
		{
			get
			{
				float d = radius * 2f;
				float h = System.Math.Max(height, d);
				return new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
			}
		}
	}
}
