// Stands in for UnityEngine.Rigidbody, RigidbodyConstraints, Joint and FixedJoint: physics bodies and
// joints kept as plain data (nothing is simulated); a body's position is its transform's.
namespace UnityEngine
{
	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126
	}

	public class Rigidbody : Component
	{
		private bool m_Sleeping;

		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public float mass { get; set; } = 1f;
		public float drag { get; set; }
		public float angularDrag { get; set; } = 0.05f;
		public float sleepThreshold { get; set; } = 0.005f;
		public int solverIterationCount { get; set; } = 6;
		public RigidbodyConstraints constraints { get; set; }

		public Vector3 position
		{
			get { return transform.position; }
			// Setting the position moves the transform at once. Unity moves the body and updates
			// the transform only after the next physics step.
			set { transform.position = value; }
		}

		public bool IsSleeping()
		{
			return m_Sleeping;
		}

		public void Sleep()
		{
			m_Sleeping = true;
		}

		public void WakeUp()
		{
			m_Sleeping = false;
		}
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody { get; set; }
		public Vector3 axis { get; set; } = new Vector3(1f, 0f, 0f);
		public Vector3 anchor { get; set; } = new Vector3(0f, 0f, 0f);
	}

	public class FixedJoint : Joint
	{
	}
}
