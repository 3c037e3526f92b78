// Stands in for UnityEngine.Physics, Ray, RaycastHit and LayerMask: raycasts against the world bounds of the
// enabled colliders on active objects, filtered by layer mask, giving the nearest hit.
namespace UnityEngine
{
	public struct Ray
	{
		private Vector3 m_Origin;
		private Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = Physics.Normalize(direction);
		}

		public Vector3 origin
		{
			get { return m_Origin; }
		}

		public Vector3 direction
		{
			get { return m_Direction; }
		}

		public Vector3 GetPoint(float distance)
		{
			return new Vector3(m_Origin.x + m_Direction.x * distance, m_Origin.y + m_Direction.y * distance, m_Origin.z + m_Direction.z * distance);
		}

		public override string ToString()
		{
			return "Origin: " + m_Origin + ", Dir: " + m_Direction;
		}
	}

	/// <summary>
	/// This hit holds only the collider, point and distance. Unity's RaycastHit also gives the
	/// surface normal, the rigidbody and more.
	/// </summary>
	public struct RaycastHit
	{
		internal Collider m_Collider;
		internal Vector3 m_Point;
		internal float m_Distance;

		public Collider collider
		{
			get { return m_Collider; }
		}

		// Like Unity: the transform of the rigidbody the collider is attached to, else the collider's own.
		public Transform transform
		{
			get
			{
				if (m_Collider == null)
				{
					return null;
				}
				Rigidbody body = m_Collider.attachedRigidbody;
				return body != null ? body.transform : m_Collider.transform;
			}
		}

		public Vector3 point
		{
			get { return m_Point; }
		}

		public float distance
		{
			get { return m_Distance; }
		}
	}

	/// <summary>
	/// This mask only converts to and from int. Unity's LayerMask also has a value property and the
	/// static GetMask and NameToLayer.
	/// </summary>
	public struct LayerMask
	{
		private int m_Mask;

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int intVal)
		{
			LayerMask mask = new LayerMask();
			mask.m_Mask = intVal;
			return mask;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider collider in Collider.All())
			{
				GameObject go = collider.gameObject;
				if (((1 << go.layer) & layerMask) == 0)
				{
					continue;
				}
				RaycastHit hit;
				if (collider.Raycast(ray, out hit, maxDistance) && (!found || hit.m_Distance < hitInfo.m_Distance))
				{
					hitInfo = hit;
					found = true;
				}
			}
			return found;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask);
		}

		internal static Vector3 Normalize(Vector3 v)
		{
			float length = (float)System.Math.Sqrt(v.x * v.x + v.y * v.y + v.z * v.z);
			if (length < 1e-5f)
			{
				return new Vector3(0f, 0f, 0f);
			}
			return new Vector3(v.x / length, v.y / length, v.z / length);
		}
	}
}
