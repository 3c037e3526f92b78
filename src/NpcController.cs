using UnityEngine;
using System.Collections;

/// <summary>
/// An animal (pool kind 0) or a lumberjack (pool kind 1, through EnemyController) in a level. GameManager
/// moves it while it walks (CustomUpdate); this class decides what it does: look for the nearest foe,
/// fight it on the attack timer, take and heal damage, die and go back to the pool.
/// </summary>
public class NpcController : MonoBehaviour {

	public enum actionStates
	{
		none,
		idle,
		walk,
		attack,
		runAway,
		cutTree,
		cheer,
		parachute,
		stand,
		jump,
		climbTree,
		dead
	}

	public objectTypes objectType;
	public objectTypes bulletType;
	public attackTypes attackType;
	public damageTypes damageType;
	public audioTypes audioGrunt;
	public audioTypes audioStart;
	public audioTypes audioDead;

	public float health = 30f;
	public float maxHealth;
	public float damage = 3f;
	public float speed = 1f;
	public float attackSpeed = 1.5f;
	public float attackTime = 0.3f;
	public float attackRange = 1f;
	public float healPower;
	public float healSpeed = 2f;
	public float animationWalkSpeed = 1f;
	public float bulletXOffset;
	public float bulletYOffset;
	public int stunUnlock;
	public int snareUnlock;
	public float knockBackPowerBase;
	public int knockBackChance;
	public bool knockImmune;
	public string clipCutTree1 = "attack1";
	public string clipCutTree2;

	public Transform thisHead;
	public Transform thisShadow;
	public Transform dmgEffects;
	public AudioSource thisAudioLoop;

	internal Transform thisTransform;
	internal Collider thisCollider;
	internal Renderer thisMeshRenderer;
	internal Animation thisAnimation;
	internal RotationLock rotationLock;
	internal NpcController npcController;
	internal EnemyController enemyController;
	internal NpcController targetController;
	internal TreeController treeController;
	internal Transform bullet;

	internal actionStates actionState = actionStates.none;
	internal actionStates nextActionState = actionStates.none;
	internal Vector3 moveDirection = Vector3.right;
	internal bool movable = true;
	internal bool baseMode;
	internal bool forceWalk;
	internal bool gettingKnocked;
	internal bool stunned;
	internal float currentSpeed;
	internal float currentDamage;
	internal float currentAttackSpeed;
	internal float currentFade = 1f;
	internal string cutTreeAnimation;
	internal int targetLayer;
	// Lane and depth slot given by SetMeshOffset; -1 means no lane to give back on Remove.
	internal int thisOffset = -1;
	internal int thisZOffset;

	// Health and damage the instance is spawned with, taken at its first spawn so reuse from the pool
	// starts from the same values.
	private bool spawnValuesTaken;
	private float spawnHealth;
	private float spawnDamage;

	void Awake() {
		// RotationLock derives from this class only to sit next to it; it has no unit of its own.
		if (this is RotationLock) {
			return;
		}
		DefaultAwake();
	}

	internal void DefaultAwake() {
		npcController = this;
		thisTransform = transform;
		if (thisCollider == null) {
			thisCollider = GetComponent<BoxCollider>();
		}
		if (thisCollider == null) {
			thisCollider = gameObject.AddComponent<BoxCollider>();
		}
		if (thisAnimation == null) {
			thisAnimation = GetComponentInChildren<Animation>();
		}
		if (thisAnimation == null) {
			thisAnimation = gameObject.AddComponent<Animation>();
		}
		if (thisMeshRenderer == null) {
			thisMeshRenderer = GetComponentInChildren<Renderer>();
		}
		if (thisMeshRenderer == null) {
			thisMeshRenderer = gameObject.AddComponent<MeshRenderer>();
		}
		if (thisShadow == null) {
			thisShadow = thisTransform.Find("Shadow");
		}
		if (thisShadow == null) {
			thisShadow = new GameObject("Shadow").transform;
			thisShadow.parent = thisTransform;
			thisShadow.localPosition = Vector3.zero;
		}
		if (thisHead == null) {
			thisHead = thisTransform.Find("Head");
		}
		if (thisHead == null) {
			thisHead = thisTransform;
		}
		if (thisAudioLoop == null) {
			thisAudioLoop = GetComponent<AudioSource>();
		}
		if (thisAudioLoop == null) {
			thisAudioLoop = gameObject.AddComponent<AudioSource>();
		}
		rotationLock = GetComponent<RotationLock>();
		if (rotationLock == null) {
			rotationLock = gameObject.AddComponent<RotationLock>();
		}
		rotationLock.AddTransform(thisTransform);
		// Animals look for lumberjacks (layer 13); EnemyController sets its own mask before this.
		if (targetLayer == 0) {
			targetLayer = 1 << 13;
		}
		if (maxHealth <= 0) {
			maxHealth = health;
		}
		currentSpeed = speed;
		currentDamage = damage;
		currentAttackSpeed = attackSpeed;
	}

	/// <summary>
	/// Stores the lane (thisOffset, given back by Remove) and the depth slot, which DefaultStart turns
	/// into a z offset so units in the same lane do not overlap.
	/// </summary>
	internal void SetMeshOffset(int offset, int zOffset) {
		thisOffset = offset;
		thisZOffset = zOffset;
	}

	/// <summary>
	/// Resets the instance as it comes out of the pool (GameManager.AddObject), then starts it.
	/// </summary>
	internal virtual void DefaultStart() {
		CancelInvoke();
		StopAllCoroutines();
		if (!spawnValuesTaken) {
			spawnValuesTaken = true;
			spawnHealth = maxHealth > 0 ? maxHealth : health;
			spawnDamage = damage;
		}
		health = spawnHealth;
		damage = spawnDamage;
		if (enemyController == null) {
			// Animals get their health and damage from their upgrade level.
			int index = GameManager.IndexOfInt(DataManager.unitList, (int)objectType);
			if (index >= 0 && DataManager.unitDataList.Length > index && DataManager.unitDataList[index] != null) {
				health = GameManager.CalculateUnitHp(DataManager.unitDataList[index]["lv"], DataManager.unitDataList[index]["hp"]);
				damage = GameManager.CalculateUnitDamage(DataManager.unitDataList[index]["lv"], DataManager.unitDataList[index]["dmg"]);
			}
		}
		maxHealth = health;

		actionState = actionStates.idle;
		nextActionState = actionStates.none;
		targetController = null;
		treeController = null;
		gettingKnocked = false;
		stunned = false;
		forceWalk = false;
		if (!baseMode) {
			movable = true;
		}
		currentSpeed = speed;
		currentDamage = damage;
		currentAttackSpeed = attackSpeed;
		currentFade = 1f;
		if (thisAnimation["walk"] != null && animationWalkSpeed > 0) {
			thisAnimation["walk"].speed = animationWalkSpeed;
		}

		// Lumberjacks come from the right and walk left; animals walk right, except the crocodile,
		// which comes up from the river on the right.
		if (enemyController != null || objectType == objectTypes.crocodile) {
			moveDirection = Vector3.left;
		} else {
			moveDirection = Vector3.right;
		}
		thisTransform.gameObject.layer = enemyController != null ? 13 : 16;
		if (thisOffset >= 0) {
			thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y, -(thisOffset * 0.1f + thisZOffset * 0.01f));
		}
		thisMeshRenderer.sharedMaterial = PrefabManager.instance.unitMaterial;

		InvokeRepeating("AttackCheck", 0.1f + Random.Range(0f, 0.1f), 0.1f);
		if (healPower > 0) {
			InvokeRepeating("HealCheck", healSpeed, healSpeed);
		}

		if (enemyController != null) {
			InvokeRepeating("TreeCheck", 0.2f, 0.2f);
			enemyController.AddStart();
		} else {
			NewActionState(actionStates.walk);
		}
	}

	internal virtual void NewActionState(actionStates newState) {
		// A dead unit only leaves that state through DefaultStart.
		if (actionState == actionStates.dead && newState != actionStates.dead) {
			return;
		}
		if (actionState == actionStates.cutTree && newState != actionStates.cutTree && enemyController != null) {
			enemyController.CutTreeStop();
		}
		actionState = newState;

		switch (newState) {
		case actionStates.walk:
			CancelInvoke("Attack");
			CancelInvoke("AttackHit");
			thisAnimation.CrossFade("walk", 0.1f);
			if (enemyController != null && !IsInvoking("TreeCheck")) {
				InvokeRepeating("TreeCheck", 0.1f, 0.2f);
			}
			break;
		case actionStates.runAway:
			CancelInvoke();
			targetController = null;
			moveDirection = enemyController != null ? Vector3.right : Vector3.left;
			currentSpeed = speed * 1.5f;
			movable = true;
			thisAnimation.CrossFade("walk", 0.1f);
			break;
		case actionStates.attack:
			CancelInvoke("Attack");
			CancelInvoke("AttackHit");
			thisAnimation.CrossFade("idle", 0.1f);
			Invoke("Attack", 0.05f);
			break;
		case actionStates.idle:
		case actionStates.stand:
			CancelInvoke("Attack");
			CancelInvoke("AttackHit");
			thisAnimation.CrossFade("idle", 0.1f);
			break;
		case actionStates.cutTree:
			CancelInvoke("Attack");
			CancelInvoke("AttackHit");
			if (enemyController != null) {
				enemyController.CutTree();
			}
			break;
		case actionStates.cheer:
			CancelInvoke();
			targetController = null;
			thisAnimation.CrossFade("cheer", 0.1f);
			break;
		case actionStates.dead:
			Die();
			break;
		}
	}

	/// <summary>
	/// Runs every 0.1 s: picks the nearest foe within attackRange and fights it, otherwise walks on
	/// (or waits when it cannot move or has reached the stop sign).
	/// </summary>
	public virtual void AttackCheck() {
		if (actionState == actionStates.dead || actionState == actionStates.none || actionState == actionStates.parachute || actionState == actionStates.cheer || actionState == actionStates.runAway) {
			return;
		}
		if (gettingKnocked || stunned) {
			return;
		}
		NpcController foe = FindTarget();
		if (foe != null) {
			targetController = foe;
			if (enemyController != null && objectType == objectTypes.jackBigTruck && enemyController.bigTruckSleep) {
				enemyController.BigTruckWakeUp();
			}
			if (actionState != actionStates.attack) {
				NewActionState(actionStates.attack);
			}
		} else {
			targetController = null;
			if (actionState == actionStates.attack || actionState == actionStates.idle || actionState == actionStates.walk) {
				if (movable && !AtStop()) {
					if (actionState != actionStates.walk) {
						NewActionState(actionStates.walk);
					}
				} else if (actionState != actionStates.idle) {
					NewActionState(actionStates.idle);
				}
			}
		}
	}

	/// <summary>
	/// Animals wait at the stop sign at the end of the level (GameManager places it at levelWidth +
	/// 2.6).
	/// </summary>
	private bool AtStop() {
		return enemyController == null && moveDirection.x > 0 && thisTransform.position.x >= GameManager.instance.levelWidth + 2.6f;
	}

	/// <summary>
	/// The nearest living foe (a unit on a layer of targetLayer) whose collider is within attackRange
	/// on x. Ranged lumberjacks also aim at the hero (layer 10) when he is in range.
	/// </summary>
	protected NpcController FindTarget() {
		NpcController best = null;
		float bestDistance = attackRange;
		for (int i = 0; i < GameManager.instance.activeNpcController.Count; i++) {
			NpcController other = GameManager.instance.activeNpcController[i];
			if (other == null || other == this || !IsAlive(other)) {
				continue;
			}
			if (((1 << other.gameObject.layer) & targetLayer) == 0) {
				continue;
			}
			float distance = Distance(other);
			if (distance <= bestDistance) {
				best = other;
				bestDistance = distance;
			}
		}
		PlayerController player = PlayerController.instance;
		if (attackType == attackTypes.ranged && player != null && player != this && IsAlive(player) && ((1 << player.gameObject.layer) & targetLayer) != 0) {
			float distance = Distance(player);
			if (distance <= bestDistance) {
				best = player;
			}
		}
		return best;
	}

	private static bool IsAlive(NpcController other) {
		return other.actionState != actionStates.dead && other.health > 0;
	}

	/// <summary>
	/// Gap on x between the two colliders, 0 when they overlap.
	/// </summary>
	protected float Distance(NpcController other) {
		Bounds mine = thisCollider.bounds;
		Bounds theirs = other.thisCollider.bounds;
		return Mathf.Max(0f, Mathf.Max(theirs.min.x - mine.max.x, mine.min.x - theirs.max.x));
	}

	/// <summary>
	/// One swing: the hit lands attackTime later (AttackHit), then the next swing follows after
	/// currentAttackSpeed. Animation events are not waited for.
	/// </summary>
	public void Attack() {
		if (actionState != actionStates.attack) {
			return;
		}
		if (gettingKnocked || stunned) {
			Invoke("Attack", 0.2f);
			return;
		}
		if (targetController == null || !IsAlive(targetController) || Distance(targetController) > attackRange) {
			AttackCheck();
			if (actionState == actionStates.attack && targetController != null) {
				Invoke("Attack", 0.05f);
			}
			return;
		}
		currentDamage = damage;
		thisAnimation.CrossFade("attack1", 0.1f);
		if (audioGrunt != 0 && enemyController == null && Random.Range(0, 100) > 70) {
			AudioManager.instance.PlayCollection(audioGrunt, thisTransform.position, true);
		}
		Invoke("AttackHit", attackTime);
	}

	public void AttackHit() {
		if (actionState != actionStates.attack) {
			return;
		}
		if (targetController != null && IsAlive(targetController) && Distance(targetController) <= attackRange) {
			GameManager.instance.FightCheck();
			if (attackType == attackTypes.ranged) {
				bullet = GameManager.instance.AddObject((int)objectKinds.bullet, (int)bulletType, new Vector2(thisCollider.bounds.center.x + bulletXOffset, thisCollider.bounds.max.y + bulletYOffset));
				GameManager.instance.bulletControllerTable[bullet].Shoot(this);
			} else {
				targetController.TakeDamage(this);
			}
		}
		Invoke("Attack", currentAttackSpeed);
	}

	/// <summary>
	/// A medic (healPower above 0) heals the hurt units of its own side within attackRange.
	/// </summary>
	public void HealCheck() {
		if (actionState == actionStates.dead || actionState == actionStates.none || actionState == actionStates.parachute || actionState == actionStates.cheer || actionState == actionStates.runAway) {
			return;
		}
		for (int i = 0; i < GameManager.instance.activeNpcController.Count; i++) {
			NpcController other = GameManager.instance.activeNpcController[i];
			if (other == null || !IsAlive(other) || (other.enemyController != null) != (enemyController != null)) {
				continue;
			}
			if (other.health < other.maxHealth && Distance(other) <= attackRange) {
				other.HealDamage(Mathf.RoundToInt(healPower), 0);
			}
		}
	}

	/// <summary>
	/// A hit from attacker: its damage, then a chance of knock-back (with a stun when the attacker
	/// has stunUnlock) and a slow when it has snareUnlock.
	/// </summary>
	internal void TakeDamage(NpcController attacker) {
		if (!IsAlive(this)) {
			return;
		}
		if (attacker.knockBackChance > 0 && !knockImmune && Random.Range(0, 100) < attacker.knockBackChance) {
			KnockBack(attacker);
		}
		if (attacker.snareUnlock > 0) {
			currentSpeed = speed * 0.5f;
			CancelInvoke("SnareEnd");
			Invoke("SnareEnd", attacker.snareUnlock);
		}
		Damage(attacker.damage, attacker.damageType == damageTypes.dot ? attackColors.orange : attackColors.red);
	}

	internal void Damage(float amount, attackColors color) {
		if (!IsAlive(this)) {
			return;
		}
		health = Mathf.Clamp(health - amount, 0f, maxHealth);
		AttackColor(color);
		GameManager.instance.FightCheck();
		FightTooltip();
		if (enemyController != null && objectType == objectTypes.jackBigTruck && enemyController.bigTruckSleep) {
			enemyController.BigTruckWakeUp();
		}
		if (health <= 0) {
			if (enemyController != null && actionState == actionStates.parachute) {
				// Still in the air: EnemyController lets it fall and then calls the dead state.
				enemyController.parachuteDead();
			} else {
				NewActionState(actionStates.dead);
			}
		}
	}

	/// <summary>
	/// overHeal is how far above maxHealth the heal may go.
	/// </summary>
	internal void HealDamage(int amount, int overHeal) {
		if (!IsAlive(this)) {
			return;
		}
		health = Mathf.Clamp(health + amount, 0f, maxHealth + overHeal);
		AttackColor(attackColors.green);
	}

	/// <summary>
	/// Mushroom poison: 5 % of maxHealth each second while GameManager's mushroom effect lasts.
	/// </summary>
	public void MushroomDotDamage() {
		if (!IsAlive(this) || !GameManager.instance.mushroomEffect) {
			return;
		}
		Damage(Mathf.Max(1f, maxHealth * 0.05f), attackColors.orange);
		Invoke("MushroomDotDamage", 1f);
	}

	private void KnockBack(NpcController attacker) {
		gettingKnocked = true;
		thisTransform.position = new Vector3(thisTransform.position.x - moveDirection.x * attacker.knockBackPowerBase * 0.02f, thisTransform.position.y, thisTransform.position.z);
		if (attacker.stunUnlock > 0) {
			stunned = true;
			StarEffect();
			CancelInvoke("StunEnd");
			Invoke("StunEnd", attacker.stunUnlock * 0.5f);
		}
		CancelInvoke("KnockEnd");
		Invoke("KnockEnd", 0.3f);
	}

	public void KnockEnd() {
		gettingKnocked = false;
	}

	public void StunEnd() {
		stunned = false;
	}

	public void SnareEnd() {
		if (actionState != actionStates.runAway) {
			currentSpeed = speed;
		}
	}

	/// <summary>
	/// Tints the unit with the colour of what hit it for a moment.
	/// </summary>
	private void AttackColor(attackColors color) {
		if (thisTransform.gameObject.layer == 0) {
			return; // fading in (ninja): keeps its fade material
		}
		thisMeshRenderer.sharedMaterial = GameManager.GetAttackColors(color);
		CancelInvoke("AttackColorEnd");
		Invoke("AttackColorEnd", 0.15f);
	}

	public void AttackColorEnd() {
		if (actionState != actionStates.dead) {
			thisMeshRenderer.sharedMaterial = PrefabManager.instance.unitMaterial;
		}
	}

	/// <summary>
	/// A fight off screen shows the fight tooltip on the side it is on, seen from the hero.
	/// </summary>
	private void FightTooltip() {
		if (thisMeshRenderer.isVisible || PlayerController.instance == null || PlayerController.instance == this) {
			return;
		}
		if (thisTransform.position.x > PlayerController.instance.thisTransform.position.x) {
			GameManager.instance.tooltipFightRightTimer = 20;
			GameManager.instance.tooltipFightRightRenderer = thisMeshRenderer;
		} else if (thisTransform.position.x < PlayerController.instance.thisTransform.position.x) {
			GameManager.instance.tooltipFightLeftTimer = 20;
			GameManager.instance.tooltipFightLeftRenderer = thisMeshRenderer;
		}
	}

	/// <summary>
	/// The dead state: a lumberjack counts as killed and rolls its drops, the big truck explodes (and
	/// wins the level); the body fades and goes back to the pool.
	/// </summary>
	protected virtual void Die() {
		CancelInvoke();
		targetController = null;
		gettingKnocked = false;
		stunned = false;
		if (enemyController != null) {
			enemyController.CutTreeStop();
			if (objectType == objectTypes.jackBigTruck) {
				enemyController.BigTruckDead();
				return;
			}
			GameManager.instance.enemiesKilled++;
			// The survival clock also counts the lumberjacks knocked down.
			if (GameManager.level == 0) {
				GuiManager.instance.SetJackNumber(GameManager.instance.enemiesKilled);
			}
			DropItems();
		}
		if (audioDead != 0) {
			AudioManager.instance.PlayCollection(audioDead, thisTransform.position, true);
		}
		thisAnimation.CrossFade("dead", 0.1f);
		StartCoroutine(DeadFade());
	}

	private IEnumerator DeadFade() {
		yield return new WaitForSeconds(1f);
		NpcFadeMaterial(true);
		while (currentFade > 0) {
			currentFade -= 0.1f;
			thisMeshRenderer.sharedMaterial.SetFloat("_Fade", Mathf.Clamp(currentFade, 0f, 1f));
			yield return new WaitForSeconds(0.05f);
		}
		Remove();
	}

	/// <summary>
	/// Rolls every drop of DataManager.dropList (GameManager.DropChance) and, in endless mode, every
	/// inventory item for this lumberjack (GameManager.DropChanceItem); each success falls from the body.
	/// </summary>
	private void DropItems() {
		Vector3 dropPos = new Vector3(thisCollider.bounds.center.x, thisCollider.bounds.max.y, 0f);
		for (int i = 0; i < DataManager.dropList.Length; i++) {
			if (PrefabManager.instance.prefabTable.ContainsKey(DataManager.dropList[i]) && GameManager.instance.DropChance(DataManager.dropList[i])) {
				DropItem(DataManager.dropList[i], ref dropPos);
			}
		}
		if (GameManager.level == 0) {
			for (int i = 0; i < DataManager.inventoryList.Length; i++) {
				if (PrefabManager.instance.prefabTable.ContainsKey(DataManager.inventoryList[i]) && GameManager.instance.DropChanceItem((int)objectType, DataManager.inventoryList[i])) {
					DropItem(DataManager.inventoryList[i], ref dropPos);
				}
			}
		}
	}

	private void DropItem(int type, ref Vector3 dropPos) {
		Transform item = GameManager.instance.AddObject((int)objectKinds.pickup, type, dropPos);
		if (type == (int)objectTypes.acorn) {
			GameManager.instance.acornLevelDrop++;
		}
		GameManager.instance.collectControllerTable[item].Drop();
		dropPos = new Vector3(dropPos.x + 0.4f, dropPos.y, dropPos.z);
	}

	/// <summary>
	/// fadeOut false: a fade material with _Fade 0, to fade in; true: _Fade 1, to fade out. Each call
	/// takes the next of PrefabManager's fade materials, so fades running together do not share one.
	/// </summary>
	internal void NpcFadeMaterial(bool fadeOut) {
		Material[] fades = PrefabManager.instance.unitMaterialFade;
		if (fades == null || fades.Length == 0) {
			return;
		}
		GameManager.instance.npcFadeMaterial = (GameManager.instance.npcFadeMaterial + 1) % fades.Length;
		thisMeshRenderer.sharedMaterial = fades[GameManager.instance.npcFadeMaterial];
		currentFade = fadeOut ? 1f : 0f;
		thisMeshRenderer.sharedMaterial.SetFloat("_Fade", currentFade);
	}

	/// <summary>
	/// Back to the pool of its kind, giving back its lane.
	/// </summary>
	internal void Remove() {
		int kind = enemyController != null ? (int)objectKinds.enemy : (int)objectKinds.unit;
		if (GameManager.instance.objectPoolTable.ContainsKey(kind) && GameManager.instance.objectPoolTable[kind].ContainsKey((int)objectType) && GameManager.instance.objectPoolTable[kind][(int)objectType].Contains(thisTransform)) {
			return;
		}
		CancelInvoke();
		StopAllCoroutines();
		if (enemyController != null) {
			enemyController.CutTreeStop();
		}
		actionState = actionStates.dead;
		targetController = null;
		treeController = null;
		GameManager.instance.RemoveObject(kind, (int)objectType, thisTransform, thisOffset);
		thisOffset = -1;
	}

	/// <summary>
	/// Animation event (RelayMessage): shows the hit effect on the target. The hit itself is done by
	/// AttackHit.
	/// </summary>
	internal void AttackEffect(int i) {
		if (dmgEffects != null && targetController != null && thisMeshRenderer.isVisible) {
			dmgEffects.position = new Vector3(targetController.thisTransform.position.x, dmgEffects.position.y, dmgEffects.position.z);
			dmgEffects.gameObject.layer = 0;
		}
	}

	/// <summary>
	/// Animation event (RelayMessage) and stun: the stun stars sound.
	/// </summary>
	internal void StarEffect() {
		if (thisMeshRenderer.isVisible) {
			AudioManager.instance.PlayCollection(audioTypes.punchLight, thisTransform.position, true);
		}
	}

	/// <summary>
	/// Where an enemy's health bar or tooltip sits: just above its head.
	/// </summary>
	internal static Vector3 GethpBarPos(int enemyType, Transform head) {
		return new Vector3(head.position.x, head.position.y + 0.35f, head.position.z);
	}
}
