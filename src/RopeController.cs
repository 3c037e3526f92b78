/*
 * Builds a physics rope between two end objects: BuildRope spaces segment positions evenly from
 * pointA to pointB and creates the inner objects, and AddGameObject gives every segment a
 * rigidbody, capsule collider and fixed joint chained to the previous segment. While drawRope is
 * set, Update copies each rigidbody position into the LineRenderer, and the visibility callbacks
 * turn drawRope on and off. DeactivateRope changes each segment's layer, collider height and mass,
 * then starts a coroutine that fades the line material and disables the object. BuildRope must run
 * before Update draws or Sleep runs, because it creates the arrays those loops read.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(LineRenderer))]
public class RopeController : MonoBehaviour {
	
	public GameObject pointA;
	public GameObject pointB;
	private bool rope = false;
	private Vector3[] segmentPos;
	private GameObject[] ropeGameObjects;
	internal Rigidbody[] ropeRigidbodies;
	private CapsuleCollider[] ropeColliders;
	internal FixedJoint[] ropeJoints;
	
	public LineRenderer line;
	
	int segments;

	public PhysicMaterial physicMaterial;
	private float resolution = 2.4f;

	private float ropeDrag = 0.05f;
	private float ropeAngularDrag = 0.1f;
	private int iterationCount = 5;
	private int colliderDirection = 0;
	internal bool ropeActive = true;
	private float colliderRadius = 0.1f;
	private float colliderHeight = 1.2f;
	private Vector3 jointAxis = new Vector3(1,0,0);
	private Vector3 jointAnchor = new Vector3(0,0,0);

	public Transform thisTransform;

	bool drawRope = false;

	float currentFade = 0;

	/// <summary>
	/// Only outside play mode: draws a two-point line between the endpoints as an editor preview.
	/// </summary>
	void OnDrawGizmos()
	{
		if (!Application.isPlaying)
		{
			if (pointA && pointB)
			{
				line = gameObject.GetComponent<LineRenderer>();
				line.SetPosition(0, pointA.transform.position);
				line.SetPosition(1, pointB.transform.position);
			}
		}
	}

	public void Awake()
	{
		OwnAwake();
	}

	void OwnAwake () 
	{
		if (thisTransform == null)
		{
			thisTransform = transform;
		}
	}

	public void Update () 
	{
		OwnUpdate();
	}

	void OwnUpdate () 
	{
		if (drawRope)
		{
			for (int i = 0; i < segments; i++)
			{
				// Passing a Vector2 sets z to zero; y is raised by 0.04 above the body.
				line.SetPosition(i, new Vector2(ropeRigidbodies[i].position.x, ropeRigidbodies[i].position.y + 0.04f));
			}
		}
	}

	public void OnBecameVisible()
	{
		OnVisible();
	}
	
	void OnVisible()
	{
		// Drawing resumes only after BuildRope has run and only in the level scene.
		if (rope && GameManager.instance.gameScene == gameScenes.level)
		{
			drawRope = true;
		}
	}

	public void OnBecameInvisible()
	{
		OnInvisible();
	}

	void OnInvisible()
	{
		if (rope)
		{
			drawRope = false;
		}
	}

	public void Sleep()
	{
		for (int i = 0; i < segments; i++)
		{
			if (!ropeRigidbodies[i].IsSleeping())
			{
				ropeRigidbodies[i].Sleep();
			}
		}
	}

	void WakeUp()
	{
		for (int i = 0; i < segments; i++)
		{
			if (ropeRigidbodies[i].IsSleeping())
			{
				ropeRigidbodies[i].WakeUp();
			}
		}
	}

	internal void BuildRope () 
	{
		// One segment per 1/2.4 units of distance, with at least 2: a distance of 5 gives 12
		// segments, and a distance of 0.8 gives 1.92, truncated to 1 and raised to 2.
		segments = Mathf.Max(2, (int)(Vector3.Distance(pointA.transform.position, pointB.transform.position) * resolution));

		line.SetVertexCount(segments);
		
		segmentPos = new Vector3[segments];
		ropeGameObjects = new GameObject[segments];
		ropeRigidbodies = new Rigidbody[segments];
		ropeColliders = new CapsuleCollider[segments];
		ropeJoints = new FixedJoint[segments];

		segmentPos[0] = pointA.transform.position;
		segmentPos[segments - 1] = pointB.transform.position;

		// Dividing by segments - 1 makes the last position land exactly on pointB; the minimum of
		// 2 keeps this divisor non-zero.
		Vector3 segVec = (pointB.transform.position - pointA.transform.position) / (segments - 1);
		
		for (int i = 0; i < segments; i++)
		{
			segmentPos[i] = segVec * i + pointA.transform.position;
			
			// The endpoints reuse pointA and pointB, so they also receive a rigidbody, collider
			// and joint.
			if (i == 0)
			{
				ropeGameObjects[0] = pointA; 
			}
			else if (i == ropeGameObjects.Length - 1)
			{
				ropeGameObjects[ropeGameObjects.Length - 1] = pointB; 
			}
			else
			{
				ropeGameObjects[i] = new GameObject ("Joint_" + i);
			}
			
			AddGameObject (i);
		}

		// Puts all segments to sleep after half a second, giving the chain time to settle first.
		Invoke("Sleep", 0.5f);

		drawRope = true;
	}

	void AddGameObject (int i) 
	{
		ropeGameObjects[i].transform.parent = transform;
		ropeGameObjects[i].layer = gameObject.layer;
		
		Rigidbody rigidbody = ropeGameObjects[i].AddComponent<Rigidbody>();
		
		rigidbody.drag = ropeDrag;
		rigidbody.angularDrag = ropeAngularDrag;
		
		// Each segment's mass grows with the segment count: 12 segments give 0.36 each.
		rigidbody.mass = ropeGameObjects.Length * 0.03f;
		rigidbody.sleepThreshold = 0.2f;
		
		rigidbody.solverIterationCount = iterationCount;
		
		rigidbody.useGravity = true;
		
		// Keeps motion in the XY plane and allows rotation only around Z.
		rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;			
		
		ropeRigidbodies[i] = rigidbody;

		CapsuleCollider collider = ropeGameObjects[i].AddComponent<CapsuleCollider>();
		
		collider.radius = colliderRadius;
		collider.height = colliderHeight;
		collider.direction = colliderDirection;
		collider.material = physicMaterial;

		ropeColliders[i] = collider;

		FixedJoint joint = ropeGameObjects[i].AddComponent<FixedJoint>();
		joint.axis = jointAxis;
		joint.anchor = jointAnchor;
		ropeJoints[i] = joint;
		
		ropeGameObjects[i].transform.position = segmentPos[i];
		
		// Segment 0 gets no connected body, so its joint attaches it to the world; each later
		// segment is joined to the one before it.
		if (i == 1)
		{
			joint.connectedBody = ropeRigidbodies[0];
		}
		else if (i > 1 && i < ropeGameObjects.Length)
		{
			joint.connectedBody = ropeRigidbodies[i - 1];
		}

		// Once set, this flag lets the visibility callbacks toggle drawing.
		rope = true;
	}

	internal void DeactivateRope ()
	{
		ropeActive = false;

		for (int i = 0; i < ropeGameObjects.Length; i++)
		{
			ropeGameObjects[i].layer = 0;
			ropeColliders[i].height = 0.5f;
			ropeRigidbodies[i].mass = ropeGameObjects.Length * 0.1f;
		}

		StartCoroutine(FadeOut());
	}

	IEnumerator FadeOut ()
	{
		currentFade = 1;
		
		PrefabManager.instance.ropeMaterialFade.SetFloat("_Fade", 1f);
		line.sharedMaterial = PrefabManager.instance.ropeMaterialFade;
		
		yield return new WaitForSeconds(1.1f);
		
		// The fade drops by 0.3 per step: 1, 0.7, 0.4, 0.1, then -0.2, which ends the loop after
		// four steps.
		while (currentFade > 0)
		{
			currentFade -= 0.3f;
			line.sharedMaterial.SetFloat("_Fade", currentFade);
			yield return new WaitForSeconds(0.03f);
		}

		DeActivate();
	}
	
	void DeActivate()
	{
		drawRope = false;
		thisTransform.gameObject.SetActive(false);
	}
}
