using UnityEngine;

/// <summary>
/// A thrown or shot projectile (pool kind 4). Shoot aims it; GameManager.CustomUpdate flies it along a
/// Bezier curve from startPos over controlPos to targetPos and calls HitStart on arrival.
/// </summary>
public class BulletController : MonoBehaviour {

	public objectTypes objectType;
	public float moveSpeed = 2f;
	public Transform thisMesh;

	internal Transform thisTransform;
	internal Animation thisAnimation;
	internal bool fly;
	internal float shootTime;
	internal Transform target;
	internal NpcController targetController;
	internal NpcController shooter;
	internal TreeController treeController;
	internal Vector3 startPos;
	internal Vector3 controlPos;
	internal Vector3 targetPos;
	internal Quaternion startRotation = Quaternion.identity;
	internal Quaternion endRotation = Quaternion.identity;

	void Awake() {
		thisTransform = transform;
		if (thisMesh == null) {
			Renderer meshRenderer = GetComponentInChildren<Renderer>();
			thisMesh = meshRenderer != null ? meshRenderer.transform : thisTransform;
		}
		thisAnimation = GetComponentInChildren<Animation>();
		if (thisAnimation == null) {
			thisAnimation = gameObject.AddComponent<Animation>();
		}
	}

	/// <summary>
	/// Out of the pool (GameManager.AddObject): shown, not yet flying.
	/// </summary>
	internal void DefaultStart() {
		fly = false;
		shootTime = 0;
		target = null;
		targetController = null;
		treeController = null;
		thisMesh.localRotation = Quaternion.identity;
		GameManager.SetLayer(thisTransform, 0);
	}

	/// <summary>
	/// Aims at the shooter's target: the tree it is cutting, or the unit (or hero) it fights. The arc
	/// rises with the distance.
	/// </summary>
	internal void Shoot(NpcController shooter) {
		this.shooter = shooter;
		startPos = thisTransform.position;
		if (shooter.actionState == NpcController.actionStates.cutTree && shooter.treeController != null) {
			treeController = shooter.treeController;
			target = treeController.trunk;
			Bounds trunk = treeController.trunkCollider.bounds;
			targetPos = new Vector3(trunk.max.x, trunk.center.y, startPos.z);
		} else {
			targetController = shooter.targetController;
			target = targetController.thisTransform;
			Bounds bounds = targetController.objectType == objectTypes.player ? PlayerController.instance.playerCollider.bounds : targetController.thisCollider.bounds;
			targetPos = new Vector3(bounds.center.x, bounds.center.y, startPos.z);
		}
		float distance = Mathf.Abs(targetPos.x - startPos.x);
		controlPos = new Vector3((startPos.x + targetPos.x) * 0.5f, Mathf.Max(startPos.y, targetPos.y) + 0.5f + distance * 0.3f, startPos.z);
		startRotation = Quaternion.identity;
		// It spins half a turn in flight, toward where it flies.
		endRotation = Quaternion.AngleAxis(targetPos.x < startPos.x ? 180f : -180f, Vector3.forward);
		shootTime = 0;
		fly = true;
	}

	/// <summary>
	/// Arrival: the tree or the target takes the shooter's damage if it is still there; dynamite hits
	/// every foe of the shooter around the point where it lands. Then back to the pool.
	/// </summary>
	internal void HitStart() {
		if (treeController != null) {
			if (treeController.health > 0) {
				treeController.TakeDamage(shooter);
			}
		} else if (objectType == objectTypes.dynamite) {
			for (int i = GameManager.instance.activeNpcController.Count - 1; i >= 0; i--) {
				NpcController other = GameManager.instance.activeNpcController[i];
				if (other != null && ((1 << other.gameObject.layer) & shooter.targetLayer) != 0 && Mathf.Abs(other.thisCollider.bounds.center.x - targetPos.x) < 1.2f) {
					other.TakeDamage(shooter);
				}
			}
		} else if (targetController != null && targetController.actionState != NpcController.actionStates.dead && targetController.health > 0) {
			Bounds bounds = targetController.objectType == objectTypes.player ? PlayerController.instance.playerCollider.bounds : targetController.thisCollider.bounds;
			// A target knocked or walked away from the landing point is missed.
			if (targetPos.x > bounds.min.x - 0.5f && targetPos.x < bounds.max.x + 0.5f) {
				targetController.TakeDamage(shooter);
			}
		}
		Remove();
	}

	internal void Remove() {
		fly = false;
		target = null;
		targetController = null;
		treeController = null;
		GameManager.SetLayer(thisTransform, 1);
		GameManager.instance.RemoveObject((int)objectKinds.bullet, (int)objectType, thisTransform, -1);
	}
}
