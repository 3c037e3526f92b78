using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A skill used from the skill bar (pool kind 8). DefaultStart reads its upgrade level and does what the
/// skill does (GalleryManager's actionText describes each one), then it goes back to the pool.
/// </summary>
public class ActionController : MonoBehaviour {

	public objectTypes objectType;
	// Reach of the skill around where it lands.
	public float radius = 2f;
	// How long a lasting effect (boost, bees) lasts.
	public float duration = 8f;

	internal Transform thisTransform;
	internal Animation thisAnimation;
	internal float damage;
	internal int lv;

	private int ticks;

	void Awake() {
		thisTransform = transform;
		thisAnimation = GetComponentInChildren<Animation>();
		if (thisAnimation == null) {
			thisAnimation = gameObject.AddComponent<Animation>();
		}
	}

	/// <summary>
	/// Runs inside GameManager.AddObject, so going back to the pool is always left to a later Invoke.
	/// </summary>
	internal void DefaultStart() {
		CancelInvoke();
		lv = 1;
		damage = 0;
		int index = GameManager.IndexOfInt(DataManager.actionList, (int)objectType);
		if (index >= 0 && DataManager.actionDataList.Length > index && DataManager.actionDataList[index] != null) {
			lv = Mathf.Max(1, DataManager.actionDataList[index]["lv"]);
			damage = GameManager.CalculateUnitDamage(lv, DataManager.actionDataList[index]["dmg"]);
		}
		GameManager.SetLayer(thisTransform, 0);
		thisAnimation.Play("idle");

		switch (objectType) {
		case objectTypes.placeCoconutCatapult: // coconut boost: the hero throws faster and harder
			PlayerController.instance.CoconutBoost(damage, duration);
			Invoke("Remove", 1f);
			break;
		case objectTypes.playerBig: // rage: the hero hits harder, knocks back and takes more
			PlayerController.instance.CoconutBoost(damage, duration);
			PlayerController.instance.HealDamage(Mathf.RoundToInt(PlayerController.instance.maxHealth), Mathf.RoundToInt(PlayerController.instance.maxHealth));
			Invoke("Remove", 1f);
			break;
		case objectTypes.instantBanana: // banana magnet: every banana on the trees is taken, some food is lost
			BananaMagnet();
			Invoke("Remove", 1f);
			break;
		case objectTypes.placeApeCoconut: // coconuts and bamboo sticks: a stash dropped in front of the apes
		case objectTypes.placeApeStick:
			PlaceStash();
			break;
		case objectTypes.beaver: // beaver: the front tree falls onto the lumberjacks
			Beaver();
			break;
		default: // the bees (beeHive) sting for a while; the fish (placeMegaCatapult) brings the albatross
			Vector3 pos = FrontEnemyPosition();
			thisTransform.position = new Vector3(pos.x, 0f, thisTransform.position.z);
			ticks = objectType == objectTypes.beeHive ? Mathf.RoundToInt(duration) : 1;
			InvokeRepeating("AreaHit", 0.5f, 1f);
			break;
		}
	}

	/// <summary>
	/// Where the skill lands: the lumberjack nearest the home tree, or just in front of the hero when
	/// there is none.
	/// </summary>
	private Vector3 FrontEnemyPosition() {
		NpcController front = null;
		foreach (NpcController npc in GameManager.instance.activeNpcController) {
			if (npc != null && npc.enemyController != null && npc.actionState != NpcController.actionStates.dead && npc.health > 0) {
				if (front == null || npc.thisTransform.position.x < front.thisTransform.position.x) {
					front = npc;
				}
			}
		}
		if (front != null) {
			return front.thisTransform.position;
		}
		return new Vector3(PlayerController.instance.thisTransform.position.x + 3f, 0f, 0f);
	}

	private List<NpcController> EnemiesInRange(float minX, float maxX) {
		List<NpcController> list = new List<NpcController>();
		foreach (NpcController npc in GameManager.instance.activeNpcController) {
			if (npc != null && npc.enemyController != null && npc.actionState != NpcController.actionStates.dead && npc.health > 0) {
				float x = npc.thisCollider.bounds.center.x;
				if (x >= minX && x <= maxX) {
					list.Add(npc);
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Bees: damage every second to the lumberjacks around the hive. Fish: the albatross takes every
	/// lumberjack around, except the trucks and the boss, at once.
	/// </summary>
	public void AreaHit() {
		float x = thisTransform.position.x;
		foreach (NpcController npc in EnemiesInRange(x - radius, x + radius)) {
			if (objectType == objectTypes.placeMegaCatapult) {
				if (npc.objectType != objectTypes.jackBigTruck && npc.objectType != objectTypes.jackTruck && npc.objectType != objectTypes.jackBoss) {
					npc.Damage(npc.health, attackColors.red);
				}
			} else {
				npc.Damage(damage, attackColors.orange);
			}
		}
		ticks--;
		if (ticks <= 0) {
			Remove();
		}
	}

	private void BananaMagnet() {
		float factor = Mathf.Clamp(0.5f + lv * 0.1f, 0.5f, 1f);
		foreach (Transform tree in GameManager.instance.levelTreeList) {
			List<CollectController> food = new List<CollectController>(GameManager.instance.treeControllerTable[tree].foodControllers);
			foreach (CollectController banana in food) {
				banana.foodFactor = factor;
				banana.Collect(true);
			}
		}
	}

	private void PlaceStash() {
		NpcController ape = FrontApe();
		float x = ape != null ? ape.thisTransform.position.x + 1f : PlayerController.instance.thisTransform.position.x + 1f;
		thisTransform.position = new Vector3(x, 0f, thisTransform.position.z);
		InvokeRepeating("StashCheck", 0.2f, 0.2f);
	}

	private NpcController FrontApe() {
		NpcController front = null;
		foreach (NpcController npc in GameManager.instance.activeNpcController) {
			if (npc != null && npc.objectType == objectTypes.ape && npc.actionState != NpcController.actionStates.dead && npc.health > 0) {
				if (front == null || npc.thisTransform.position.x > front.thisTransform.position.x) {
					front = npc;
				}
			}
		}
		return front;
	}

	/// <summary>
	/// The first ape to reach the stash picks it up: it becomes a coconut-throwing ape or a stick ape
	/// in its place.
	/// </summary>
	public void StashCheck() {
		if (GameManager.instance.gameState != gameStates.running) {
			return;
		}
		foreach (NpcController npc in GameManager.instance.activeNpcController) {
			if (npc != null && npc.objectType == objectTypes.ape && npc.actionState != NpcController.actionStates.dead && Mathf.Abs(npc.thisTransform.position.x - thisTransform.position.x) < 0.6f) {
				Vector3 pos = npc.thisTransform.position;
				npc.Remove();
				GameManager.instance.AddObject((int)objectKinds.unit, objectType == objectTypes.placeApeCoconut ? (int)objectTypes.apeCoconut : (int)objectTypes.apeStick, pos);
				Remove();
				return;
			}
		}
	}

	/// <summary>
	/// The beaver chews the front tree (the last standing one, never the home tree); it falls to the
	/// right onto the lumberjacks there. It does not count as a lost tree.
	/// </summary>
	private void Beaver() {
		List<Transform> trees = GameManager.instance.levelTreeList;
		if (trees.Count > 1) {
			thisTransform.position = new Vector3(trees[trees.Count - 1].position.x, 0f, thisTransform.position.z);
			Invoke("BeaverFall", 1f);
		} else {
			Invoke("Remove", 1f);
		}
	}

	public void BeaverFall() {
		List<Transform> trees = GameManager.instance.levelTreeList;
		if (trees.Count > 1) {
			Transform tree = trees[trees.Count - 1];
			foreach (NpcController npc in EnemiesInRange(tree.position.x, tree.position.x + radius * 2f)) {
				npc.Damage(damage, attackColors.red);
			}
			GameManager.instance.treeControllerTable[tree].Dead(false);
		}
		Remove();
	}

	internal void Remove() {
		CancelInvoke();
		GameManager.SetLayer(thisTransform, 1);
		if (GameManager.instance.objectPoolTable[(int)objectKinds.action][(int)objectType].Contains(thisTransform)) {
			return;
		}
		GameManager.instance.RemoveObject((int)objectKinds.action, (int)objectType, thisTransform, -1);
	}
}
