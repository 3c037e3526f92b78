// Stands in for UnityEngine.Bounds: an axis-aligned box in world space (colliders' and renderers' bounds).
namespace UnityEngine
{
	public struct Bounds
	{
		private Vector3 m_Center;
		private Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = new Vector3(size.x * 0.5f, size.y * 0.5f, size.z * 0.5f);
		}

		/// <summary>
		/// Both center and size can only be read in this stub, unlike Unity, where both can also be
		/// set.
		/// </summary>
		public Vector3 center
		{
			get { return m_Center; }
		}

		public Vector3 size
		{
			get { return new Vector3(m_Extents.x * 2f, m_Extents.y * 2f, m_Extents.z * 2f); }
		}

		public Vector3 min
		{
			get { return new Vector3(m_Center.x - m_Extents.x, m_Center.y - m_Extents.y, m_Center.z - m_Extents.z); }
		}

		public Vector3 max
		{
			get { return new Vector3(m_Center.x + m_Extents.x, m_Center.y + m_Extents.y, m_Center.z + m_Extents.z); }
		}

		// Slab test of a ray against the box. A ray that starts inside the box hits it at distance 0.
		internal bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			float tMin = 0f;
			float tMax = float.PositiveInfinity;
			Vector3 lo = min;
			Vector3 hi = max;
			for (int axis = 0; axis < 3; axis++)
			{
				float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
				float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
				float a = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z;
				float b = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
				if (d == 0f)
				{
					if (o < a || o > b)
					{
						return false;
					}
					continue;
				}
				float t1 = (a - o) / d;
				float t2 = (b - o) / d;
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				if (t1 > tMin)
				{
					tMin = t1;
				}
				if (t2 < tMax)
				{
					tMax = t2;
				}
				if (tMin > tMax)
				{
					return false;
				}
			}
			distance = tMin;
			return true;
		}

		public override string ToString()
		{
			return "Center: " + m_Center + ", Extents: " + m_Extents;
		}
	}
}
