using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The hero: walks along the ropes and tree tops while a touch or key calls a move procedure,
/// collects the bananas he passes, and throws coconuts at lumberjacks in range while he stands.
/// </summary>
public class PlayerController : NpcController {

	internal static PlayerController instance;

	public enum groundContacts
	{
		ground,
		rope,
		tree,
		air
	}

	public float walkSpeed = 3f;
	public Transform magnet;

	internal groundContacts groundContact = groundContacts.rope;
	internal Transform treeGround;
	internal Rigidbody thisRigidbody;
	internal Collider playerCollider;
	internal ButtonController coconutBoostController;
	internal List<CollectController> bananaController = new List<CollectController>();

	internal Procedure moveRightProcedure;
	internal Procedure moveLeftProcedure;
	internal Procedure moveStopProcedure;

	internal float xSpeed;
	internal bool attacking;
	internal bool idleTargetCheck;
	internal bool loaded;
	internal bool teleportPower;

	private float boostDamage;

	void Awake() {
		instance = this;
		objectType = objectTypes.player;
		attackType = attackTypes.ranged;
		bulletType = objectTypes.coconut;
		attackRange = 8f;
		DefaultAwake();
		thisTransform.gameObject.layer = 10;
		playerCollider = thisCollider;
		thisRigidbody = GetComponent<Rigidbody>();
		if (thisRigidbody == null) {
			thisRigidbody = gameObject.AddComponent<Rigidbody>();
		}
		// Physics is handed over by GuiManager once the level is loaded.
		thisRigidbody.isKinematic = true;

		int index = GameManager.IndexOfInt(DataManager.unitList, (int)objectTypes.player);
		if (index >= 0 && DataManager.unitDataList.Length > index && DataManager.unitDataList[index] != null) {
			health = GameManager.CalculateUnitHp(DataManager.unitDataList[index]["lv"], DataManager.unitDataList[index]["hp"]);
			damage = GameManager.CalculateUnitDamage(DataManager.unitDataList[index]["lv"], DataManager.unitDataList[index]["dmg"]);
		}
		maxHealth = health;
		currentDamage = damage;

		moveRightProcedure = MoveRight;
		moveLeftProcedure = MoveLeft;
		moveStopProcedure = MoveStop;
		moveDirection = Vector3.right;
	}

	void Start() {
		if (GuiManager.instance != null && GuiManager.instance.selectedActionButtonTable.ContainsKey((int)objectTypes.placeCoconutCatapult)) {
			coconutBoostController = GuiManager.instance.selectedActionButtonTable[(int)objectTypes.placeCoconutCatapult];
		}
		if (magnet != null) {
			GameManager.SetLayer(magnet, 1);
		}
		actionState = actionStates.stand;
		thisAnimation.CrossFade("idle", 0.1f);
		InvokeRepeating("AttackCheck", 0.5f, 0.1f);
		loaded = true;
	}

	void Update() {
		if (actionState == actionStates.dead || actionState == actionStates.cheer) {
			return;
		}
		if (movable && xSpeed != 0) {
			Move();
		} else if (actionState == actionStates.walk) {
			NewActionState(actionStates.stand);
		}
		GroundCheck();
		CollectCheck();
		if (idleTargetCheck && !attacking) {
			AttackCheck();
		}
	}

	private void Move() {
		if (actionState != actionStates.walk) {
			NewActionState(actionStates.walk);
		}
		moveDirection = xSpeed > 0 ? Vector3.right : Vector3.left;
		float x = thisTransform.position.x + xSpeed * walkSpeed * Time.deltaTime;
		// The hero stays on the trees still standing, from the home tree to the last one.
		List<Transform> trees = GameManager.instance.levelTreeList;
		if (trees.Count > 0) {
			x = Mathf.Clamp(x, trees[0].position.x - 0.5f, trees[trees.Count - 1].position.x + 0.5f);
		}
		thisTransform.position = new Vector3(x, thisTransform.position.y, thisTransform.position.z);
	}

	/// <summary>
	/// Over a tree he stands on it (treeGround), between trees he hangs on the rope.
	/// </summary>
	private void GroundCheck() {
		treeGround = null;
		List<Transform> trees = GameManager.instance.levelTreeList;
		for (int i = 0; i < trees.Count; i++) {
			if (Mathf.Abs(trees[i].position.x - thisTransform.position.x) < 1f) {
				treeGround = trees[i];
				break;
			}
		}
		groundContact = treeGround != null ? groundContacts.tree : groundContacts.rope;
	}

	/// <summary>
	/// Bananas hanging where he passes are collected; with the magnet (teleportPower) every pickup
	/// lying within 5 units flies to him as well.
	/// </summary>
	private void CollectCheck() {
		if (GameManager.instance.gameState != gameStates.running) {
			return;
		}
		foreach (KeyValuePair<Transform, CollectController> pair in GameManager.instance.collectControllerTable) {
			CollectController item = pair.Value;
			if (item == null || item.gameObject.layer != 12) {
				continue;
			}
			float dx = Mathf.Abs(item.thisTransform.position.x - thisTransform.position.x);
			if ((dx < 0.6f && Mathf.Abs(item.thisTransform.position.y - thisTransform.position.y) < 1.5f) || (teleportPower && dx < 5f)) {
				item.Collect(true);
			}
		}
		if (teleportPower && magnet != null && magnet.gameObject.layer != 0) {
			GameManager.SetLayer(magnet, 0);
		}
	}

	/// <summary>
	/// The hero throws only while he stands: a lumberjack within attackRange is attacked until it
	/// dies or leaves the range.
	/// </summary>
	public override void AttackCheck() {
		if (actionState == actionStates.dead || actionState == actionStates.cheer || actionState == actionStates.walk || actionState == actionStates.jump || actionState == actionStates.climbTree) {
			return;
		}
		NpcController foe = FindTarget();
		if (foe != null) {
			targetController = foe;
			if (actionState != actionStates.attack) {
				NewActionState(actionStates.attack);
			}
		} else if (actionState == actionStates.attack) {
			targetController = null;
			NewActionState(actionStates.stand);
		}
	}

	internal override void NewActionState(actionStates newState) {
		if (actionState == actionStates.dead && newState != actionStates.dead) {
			return;
		}
		attacking = newState == actionStates.attack;
		if (newState == actionStates.cheer) {
			actionState = newState;
			CancelInvoke("Attack");
			CancelInvoke("AttackHit");
			thisAnimation.CrossFade("cheer", 0.1f);
			return;
		}
		base.NewActionState(newState);
	}

	public void MoveRight() {
		xSpeed = 1f;
	}

	public void MoveLeft() {
		xSpeed = -1f;
	}

	public void MoveStop() {
		xSpeed = 0f;
		if (actionState == actionStates.walk) {
			NewActionState(actionStates.stand);
		}
	}

	public void Cheer() {
		xSpeed = 0f;
		NewActionState(actionStates.cheer);
	}

	/// <summary>
	/// Coconut boost: more damage and twice the throwing pace for a while.
	/// </summary>
	internal void CoconutBoost(float bonusDamage, float duration) {
		if (IsInvoking("CoconutBoostEnd")) {
			CancelInvoke("CoconutBoostEnd");
			CoconutBoostEnd();
		}
		boostDamage = bonusDamage;
		damage += boostDamage;
		currentAttackSpeed = attackSpeed * 0.5f;
		Invoke("CoconutBoostEnd", duration);
	}

	public void CoconutBoostEnd() {
		damage -= boostDamage;
		boostDamage = 0;
		currentAttackSpeed = attackSpeed;
	}

	/// <summary>
	/// The hero is knocked out: after 5 s he is back on the home tree with full health.
	/// </summary>
	protected override void Die() {
		if (IsInvoking("CoconutBoostEnd")) {
			CoconutBoostEnd();
		}
		CancelInvoke();
		attacking = false;
		targetController = null;
		xSpeed = 0f;
		thisAnimation.CrossFade("dead", 0.1f);
		Invoke("Revive", 5f);
	}

	public void Revive() {
		health = maxHealth;
		actionState = actionStates.stand;
		if (GameManager.instance.homeTree != null) {
			thisTransform.position = new Vector3(GameManager.instance.homeTree.position.x, 5.2f, thisTransform.position.z);
		}
		thisAnimation.CrossFade("idle", 0.1f);
		InvokeRepeating("AttackCheck", 0.5f, 0.1f);
	}
}
