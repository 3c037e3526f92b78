/*
 * Drives one tree in a level: its health, health bar, shrinking trunk, the food pickups hanging on
 * it, and its fall or collapse when health runs out. Awake resolves child references and lays out
 * food slot positions, which differ for the tree tagged homeTree. Start creates the health bar and
 * raises health from unlock data, and UpdateHpBar needs those bar references before TakeDamage can
 * run. TakeDamage clamps health, shakes the tree, updates the bar, shrinks the trunk or raises
 * tooltips, and calls Dead at zero. Dead runs once per tree, detaches ropes, handles food and
 * removes the tree from GameManager.instance.levelTreeList.
 */
using System.Collections.Generic;
using UnityEngine;

public class TreeController : MonoBehaviour {
	
	CollectController collectController;
	
	/// <summary>
	/// idle is the only state in which SpawnFood adds food. fall and dead both make Dead return at
	/// once and skip most of TakeDamage and UpdateHpBar.
	/// </summary>
	public enum actionStates
	{
		idle,
		fall,
		dead
	}

	public actionStates actionState;

	/// <summary>
	/// Health as a fraction of maxHealth. It is set in UpdateHpBar and read by CheckCurrentSlider
	/// and, 0.4 s later, by UpdateHpBarEnd.
	/// </summary>
	float hpPercent;

	public FixedJoint leftJoint;//左绳子
	public FixedJoint rightJoint;
	
	public BoxCollider leftJointCollider;
	public BoxCollider rightJointCollider;
	
	public Transform thisTransform;//树变换
	public BoxCollider thisCollider;
	public Animation thisAnimation;
	public Transform thisMesh;//树状态的mesh
	public Transform thisLeafFront;//树前面的
	public Renderer visibleRenderer;
	public Transform trunk;//树干
	public BoxCollider trunkCollider;

	public Transform homeTreeLeafBack;
	public Transform homeTreeBranch;
	public Transform homeTreeBroken;

	/// <summary>
	/// Trunk stages indexed by trunkLevel. ShrinkTrunk puts the current stage on layer 0 and the
	/// previous one on layer 1.
	/// </summary>
	public Transform[] treeTrunk = new Transform[0];//树状态
	public int trunkLevel = 0;

	 public float health = 200f;
	public float maxHealth = 200f;
	
	/// <summary>
	/// Health-percent thresholds per trunkLevel. At level 0 the trunk shrinks once health is 95 %
	/// or less, at level 1 at 75 % or less, and so on. One hit checks only the current level, so a
	/// large hit advances at most one stage.
	/// </summary>
	int[] trunkHpList = new int[] { 95, 75, 55, 35, 15, 0 };
	
	/// <summary>
	/// The bar instance is created in Start. The green and yellow animations are swapped by
	/// CheckCurrentSlider, and the red one is set 0.4 s after each update in UpdateHpBarEnd.
	/// </summary>
	Transform hpBar;
	Animation hpBarGreen;
	Animation hpBarYellow;
	Animation hpBarRed;
	Transform hpBarFrame;

	/// <summary>
	/// Whichever of hpBarGreen and hpBarYellow currently shows health. It is null until the first
	/// UpdateHpBar call.
	/// </summary>
	Animation hpBarSlider;
	
	/// <summary>
	/// foodSlotList holds free positions where food can appear. A position is removed when food
	/// spawns there and can return through foodSlotAdd after a delay.
	/// </summary>
	internal List<Vector3> foodSlotList = new List<Vector3>();
	internal List<Vector3> foodSlotAdd = new List<Vector3>();
	int randomFoodSlot;
	
	Vector3 foodPos;
	Transform foodTransform;
	/// <summary>
	/// Controllers of food currently attached to this tree. RemoveAllFood and DropAllFood process
	/// them and then replace the list with a new one.
	/// </summary>
	internal List<CollectController> foodControllers = new List<CollectController>();

	/// <summary>
	/// NotifyRopeChange clears these flags on a neighbouring tree when that neighbour falls.
	/// </summary>
	internal bool haveRightRope = true;
	internal bool haveLeftRope = true;
	internal bool homeTree = false;
	
	public void Awake ()
	{
		OwnAwake();
	}
	
	private void OwnAwake()
	{
		// Each reference not set in the inspector is looked up by child name. The trunk lookup
		// needs a child named Trunk that carries a BoxCollider.
		if (thisTransform == null) {
			thisTransform = transform;
		}
		
		if (trunk == null) {
			trunk = thisTransform.Find ("Trunk");
		}
		if (trunkCollider == null) {
			trunkCollider = trunk.GetComponent<BoxCollider> ();
		}
		if (thisCollider == null) {
			thisCollider = thisTransform.GetComponent<BoxCollider> ();
		}

		// The homeTree tag selects the HomeTreeMesh child and three food slots. A home tree at x =
		// 10 gets slots at x 9.8, 10.6 and 11.4. Other trees use TreeMesh and four slots.
		if (thisTransform.tag == "homeTree") {
			homeTree = true;
			if (thisMesh == null) {
				thisMesh = thisTransform.Find ("HomeTreeMesh");
			}
			if (thisAnimation == null) {
				thisAnimation = thisMesh.GetComponent<Animation> ();
			}
			foodSlotList.Add (new Vector3 (thisTransform.position.x - 0.2f, 5.6f, 0f));
			foodSlotList.Add (new Vector3 (thisTransform.position.x + 0.6f, 5.6f, 0f));
			foodSlotList.Add (new Vector3 (thisTransform.position.x + 1.4f, 5.25f, 0f));
		} else {
			if (thisMesh == null) {
				thisMesh = thisTransform.Find ("TreeMesh");
			}
			if (thisAnimation == null) {
				thisAnimation = thisMesh.GetComponent<Animation> ();
			}
			foodSlotList.Add (new Vector3 (thisTransform.position.x - 1f, 5.5f, 0f));
			foodSlotList.Add (new Vector3 (thisTransform.position.x - 0.3f, 5.6f, 0f));
			foodSlotList.Add (new Vector3 (thisTransform.position.x + 0.35f, 5.6f, 0f));
			foodSlotList.Add (new Vector3 (thisTransform.position.x + 1f, 5.4f, 0f));

			// Only non-home trees move leftJoint under thisLeafFront and put both fall clips on
			// animation layer 2, which plays over clips on lower layers. rightJoint is reparented
			// for both kinds.
			leftJoint.transform.parent = thisLeafFront;
			thisAnimation ["fallLeft"].layer = 2;
			thisAnimation ["fallRight"].layer = 2;
		}
		rightJoint.transform.parent = thisLeafFront;
	}
	
	public void Start()
	{
		OwnStart();
	}
	
	void OwnStart ()
	{
		if (homeTree) {
			// The bar sits at a different offset for the home tree. It is parented to the tree so
			// it moves with it.
			hpBar = (Transform)Instantiate (PrefabManager.instance.hpBar, new Vector3 (thisTransform.position.x - 0.5f, thisTransform.position.y + 0.8f, -5.1f), Quaternion.identity);
		} else {
			hpBar = (Transform)Instantiate (PrefabManager.instance.hpBar, new Vector3 (thisTransform.position.x + 0.06f, thisTransform.position.y - 0.11f, -5.1f), Quaternion.identity);
		}
		hpBar.parent = thisTransform;

		hpBarGreen = hpBar.Find ("HpBarGreenMesh").GetComponent<Animation> ();
		hpBarYellow = hpBar.Find ("HpBarYellowMesh").GetComponent<Animation> ();
		hpBarRed = hpBar.Find ("HpBarRedMesh").GetComponent<Animation> ();
		hpBarFrame = hpBar.Find ("HpBarFrameMesh");
	
		// Zero speed freezes the idle clips, so UpdateHpBar can set each bar by its normalizedTime
		// instead of letting the clip run.
		hpBarGreen ["idle"].speed = 0;
		hpBarYellow ["idle"].speed = 0;
		hpBarRed ["idle"].speed = 0;

		// The value searched for in DataManager.unlockList differs for home and ordinary trees. If
		// its entry exists and its amount is above 1, health grows by amount * 10, so amount 3
		// turns 200 into 230. maxHealth is then set to that result, so the bar starts full.
		int index = -1;
		if (homeTree) {
			index = GameManager.IndexOfInt (DataManager.unlockList, 84);
		} else {
			index = GameManager.IndexOfInt (DataManager.unlockList, 83);
		}
		
		int amount = 1;
		if (index >= 0 && DataManager.unlockDataList.Length > index && DataManager.unlockDataList [index] != null) {
			amount = DataManager.unlockDataList [index] ["amount"];
			if (amount > 1) {
				health += amount * 10;
			}
		}
		maxHealth = health;
	}
	
	/// <summary>
	/// Queues a position and returns it to foodSlotList one second later through AddFoodSlot. Each
	/// invoke moves one position back, taking the most recently queued first.
	/// </summary>
	internal void AddFoodSlotDelayed (Vector3 pos)
	{
		foodSlotAdd.Add (pos);
		Invoke ("AddFoodSlot", 1f);
	}
	
	public void AddFoodSlot ()
	{
		if (foodSlotAdd.Count > 0) {
			foodSlotList.Add (foodSlotAdd [foodSlotAdd.Count - 1]);
			foodSlotAdd.RemoveAt (foodSlotAdd.Count - 1);
		}
	}
	
	/// <summary>
	/// Fills every free slot at once and attaches each spawned pickup to thisLeafFront and to this
	/// tree. The whole slot list is then cleared, including any slot where AddObject returned
	/// nothing.
	/// </summary>
	internal void SpawnFoodInstant ()
	{
		for (int i=0; i<foodSlotList.Count; i++) {
			foodTransform = GameManager.instance.AddObject ((int)objectKinds.pickup, 6, foodSlotList [i]);
			if (foodTransform) {
				collectController = GameManager.instance.collectControllerTable [foodTransform];
				foodControllers.Add (collectController);
				foodTransform.parent = thisLeafFront;
				collectController.treeController = this;
				collectController.Invoke ("BananaSpawn", 0.01f);
			}
		}
		foodSlotList.Clear ();
	}
	
	public void SpawnFood ()
	{
		if (foodSlotList.Count > 0 && actionState == actionStates.idle) {
			// A random free slot is taken out of the list before spawning, so no other food uses
			// it until AddFoodSlot returns it. If AddObject returns nothing, the slot stays
			// removed.
			randomFoodSlot = Random.Range (0, foodSlotList.Count);
			foodPos = foodSlotList [randomFoodSlot];
			foodSlotList.RemoveAt (randomFoodSlot);
			foodTransform = GameManager.instance.AddObject ((int)objectKinds.pickup, 6, foodPos);
			if (foodTransform) {
				collectController = GameManager.instance.collectControllerTable [foodTransform];
				foodControllers.Add (collectController);
				foodTransform.parent = thisLeafFront;
				collectController.treeController = this;
				collectController.Invoke ("BananaSpawn", 0.01f);

				// Tooltip 11 is offered only on levels 2 to 6, only when no tooltip is showing and
				// it has not been seen, and only when this spawn used the last free slot.
				if (!GuiManager.instance.tooltipShowing && GameManager.level > 1 && GameManager.level < 7 && DataManager.tooltipStatus [11] == 0 && foodSlotList.Count < 1) {
					GuiManager.instance.NewTooltip (11, false);
				}
			}
		}
	}

	private void RemoveAllFood ()
	{
		for (int i=0; i<foodControllers.Count; i++) {
			foodControllers [i].Remove ();
		}
		// A new empty list replaces the old one after Remove is called on each item, so the tree
		// keeps no references to the removed food.
		foodControllers = new List<CollectController> ();
	}
	
	private void DropAllFood ()
	{
		for (int i=0; i<foodControllers.Count; i++) {
			// A pending BananaFall invoke is cancelled first, so the fall is triggered here and
			// not again by the old invoke.
			if (foodControllers [i].IsInvoking ("BananaFall")) {
				foodControllers [i].CancelInvoke ("BananaFall");
			}
			foodControllers [i].BananaFall ();
		}
		foodControllers = new List<CollectController> ();
	}
	
	private void UpdateHpBar()
	{
		if (actionState != actionStates.dead && actionState != actionStates.fall) {//to prevent update HpBar after die
			// With maxHealth 200 and health 70, hpPercent is 0.35, and the slider's idle clip is
			// set to normalizedTime 0.65. The clip position stands for missing health. At zero
			// health nothing is updated.
			hpPercent = health / maxHealth;
			if (hpPercent > 0) {
				CheckCurrentSlider ();
				hpBarSlider ["idle"].normalizedTime = Mathf.Clamp (1 - hpPercent, 0f, 1f);
				hpBarSlider.Play ("idle");
				// A frame on layer 1 means HideHpBar hid the bar. The slider, red bar and frame
				// are moved back to layer 0 to show it again.
				if (hpBarFrame.gameObject.layer == 1) {
					hpBarSlider.gameObject.layer = 0;
					hpBarRed.gameObject.layer = 0;
					hpBarFrame.gameObject.layer = 0;
				}

				// The red bar follows 0.4 s later. Each hit restarts the 10 s timer after which
				// HideHpBar hides the whole bar again.
				Invoke ("UpdateHpBarEnd", 0.4f);
				if (IsInvoking ("HideHpBar")) {
					CancelInvoke ("HideHpBar");
				}
				Invoke ("HideHpBar", 10f);
			}
		}
	}

	private void CheckCurrentSlider ()
	{
		// Below 40 % the yellow bar becomes the slider and the green one moves to layer 1; at 40 %
		// or more it is the reverse. Comparing against hpBarSlider skips the swap when the right
		// bar is already active. On the first call hpBarSlider is null, so exactly one branch
		// runs.
		if (hpPercent < 0.4f && hpBarSlider != hpBarYellow) {
			hpBarGreen.gameObject.layer = 1;
			hpBarYellow.gameObject.layer = 0;
			hpBarSlider = hpBarYellow;
		} else if (hpPercent >= 0.4f && hpBarSlider != hpBarGreen) {
			hpBarYellow.gameObject.layer = 1;
			hpBarGreen.gameObject.layer = 0;
			hpBarSlider = hpBarGreen;
		}
	}

	public void UpdateHpBarEnd() {
		if (actionState != actionStates.dead) {
			// Uses the hpPercent stored by the most recent UpdateHpBar call.
			hpBarRed ["idle"].normalizedTime = Mathf.Clamp (1 - hpPercent, 0f, 1f);
			hpBarRed.Play ("idle");
		}
	}

	public void HideHpBar() {
		GameManager.SetLayer (hpBar,1);
	}
	
	internal void Shake ()
	{
		thisAnimation.CrossFade ("shake", 0.1f);
		for (int i = 0; i<foodControllers.Count; i++) {
			foodControllers [i].Shake ();
		}
	}
	
	internal void TakeDamage (NpcController attacker)
	{
		// dot attackers deal 1.5 times their damage, so damage 10 removes 15. Health is clamped to
		// 0..maxHealth. FightCheck runs even after the tree has fallen, but the rest only runs
		// before fall or death.
		if (attacker.damageType == damageTypes.dot) {
			health = Mathf.Clamp (health - attacker.damage * 1.5f, 0f, maxHealth);
		} else {
			health = Mathf.Clamp (health - attacker.damage, 0f, maxHealth);
		}
		GameManager.instance.FightCheck ();
		if (actionState != actionStates.fall && actionState != actionStates.dead) {
			if (visibleRenderer.isVisible && !thisAnimation ["shake"].enabled) {
				Shake ();
			}
			UpdateHpBar ();
			if (homeTree) {
				// Tooltip 10 needs tooltips enabled and not yet seen, the home tree as the only
				// entry left in levelTreeList, and the player below x 4 and y 1.
				if (DataManager.settings ["tooltip"] == 1 && DataManager.tooltipStatus [10] == 0 && GameManager.instance.levelTreeList.Count == 1) {
					if (PlayerController.instance.thisRigidbody.position.x < 4) {
						if (PlayerController.instance.thisRigidbody.position.y < 1) {
							GuiManager.instance.NewTooltip (10, false);
						}
					}
				}
			} else {
				// With maxHealth 200, health 150 is 75 %, at or below trunkHpList[0] = 95, so the
				// trunk shrinks to level 1. The trunkLevel <= 5 check keeps the lookup inside the
				// six-entry list.
				if (trunkLevel <= 5 && health / maxHealth * 100 <= trunkHpList [trunkLevel]) {
					ShrinkTrunk ();
				}
			}
			if (health <= 0) {
				Dead (true);
			} else if (!visibleRenderer.isVisible) {
				if (thisTransform.position.x > PlayerController.instance.thisTransform.position.x) {
					GameManager.instance.tooltipTrunkRightTimer = 20;
					GameManager.instance.tooltipTrunkRightRenderer = visibleRenderer;
				} else if (thisTransform.position.x < PlayerController.instance.thisTransform.position.x) {
					GameManager.instance.tooltipTrunkLeftTimer = 20;
					GameManager.instance.tooltipTrunkLeftRenderer = visibleRenderer;
				}
			}
		}
	}
	
	internal void ShrinkTrunk ()
	{
		// Shows the next trunk stage and hides the previous one. The first step takes 0.2 off the
		// trunk's x scale and moves it 0.1 left; later steps take 0.4 and move 0.2, always half
		// the scale reduction.
		trunkLevel ++;
		treeTrunk [trunkLevel].gameObject.layer = 0;
		treeTrunk [trunkLevel - 1].gameObject.layer = 1;
		if (trunkLevel == 1) {
			trunk.localScale = new Vector3 (trunk.localScale.x - 0.2f, trunk.localScale.y, trunk.localScale.z);
			trunk.position = new Vector3 (trunk.position.x - 0.1f, trunk.position.y, trunk.position.z);
		} else {
			trunk.localScale = new Vector3 (trunk.localScale.x - 0.4f, trunk.localScale.y, trunk.localScale.z);
			trunk.position = new Vector3 (trunk.position.x - 0.2f, trunk.position.y, trunk.position.z);
		}
	}
	
	internal void Dead (bool normalFall)
	{
		// The state check makes repeated calls do nothing. CancelInvoke with no name stops every
		// pending invoke on this component, including HideHpBar, UpdateHpBarEnd and AddFoodSlot.
		if (actionState != actionStates.dead && actionState != actionStates.fall) {
			CancelInvoke();
			trunk.localScale = new Vector3 (0, 0, 0);
			trunk.gameObject.layer = 0;
			// The home tree becomes dead instead of falling. Its rope is detached, its collider
			// disabled and its food dropped; the broken mesh is then shown and the defeat UI
			// coroutine started.
			if (homeTree) {
				actionState = actionStates.dead;
				if (rightJoint.connectedBody != null && rightJoint.connectedBody.transform.parent.gameObject.activeSelf) {
					GameManager.instance.ropeControllerTable [rightJoint.connectedBody.transform.parent].DeactivateRope ();
					Destroy (GameManager.instance.ropeControllerTable [rightJoint.connectedBody.transform.parent].ropeJoints [0]);//homeTree only have one
					rightJoint.connectedBody = null;
				}
				thisCollider.enabled = false;
				// The player's mass, drag and magnet layer are changed only when the player's
				// treeGround is this tree.
				if (PlayerController.instance.treeGround == thisTransform) {
					PlayerController.instance.thisRigidbody.mass = 20;
					PlayerController.instance.thisRigidbody.drag = 0;
					if (PlayerController.instance.magnet != null && PlayerController.instance.magnet.gameObject.layer == 0) {
						GameManager.SetLayer(PlayerController.instance.magnet, 1);
					}
				}
				DropAllFood ();
				GameManager.SetLayer(hpBar,1);
				visibleRenderer.gameObject.layer = 1;
				homeTreeLeafBack.gameObject.layer = 1;
				homeTreeBranch.gameObject.layer = 1;
				homeTreeBroken.gameObject.layer = 0;

				AudioManager.instance.PlayCollection (audioTypes.homeTreeBroken, thisTransform.position, true);
				StartCoroutine(GuiManager.instance.DefeatUI());
				GameManager.instance.levelTreeList.Remove (thisTransform);
			} else {
				// The state is set before NotifyRopeChange, and neighbours are notified while this
				// tree is still in levelTreeList. NotifyRopeChange finds them by this tree's index
				// there, and the tree is only removed at the end of this branch.
				actionState = actionStates.fall;
				NotifyRopeChange ();
				if(IsInvoking("HideHpBar")) {
					CancelInvoke("HideHpBar");
				}
				HideHpBar();
				if (leftJoint.connectedBody != null && leftJoint.connectedBody.transform.parent.gameObject.activeSelf) {
					GameManager.instance.ropeControllerTable [leftJoint.connectedBody.transform.parent].DeactivateRope ();
					leftJoint.connectedBody = null;
				}
				if (rightJoint.connectedBody != null && rightJoint.connectedBody.transform.parent.gameObject.activeSelf) {
					GameManager.instance.ropeControllerTable [rightJoint.connectedBody.transform.parent].DeactivateRope ();
					Destroy (GameManager.instance.ropeControllerTable [rightJoint.connectedBody.transform.parent].ropeJoints [0]);//non-homeTree has two
					rightJoint.connectedBody = null;
				}
				AudioManager.instance.PlayCollection (audioTypes.treeFall, thisTransform.position, true);
				thisCollider.enabled = false;
				leftJointCollider.enabled = false;
				rightJointCollider.enabled = false;
				thisAnimation.Stop ();
				RemoveAllFood ();
				// AlwaysAnimate keeps the fall clip playing off screen. AnimationCulling switches
				// back to renderer-based culling 2 s later; that invoke is scheduled after the
				// CancelInvoke above, so it survives.
				thisAnimation.cullingType = AnimationCullingType.AlwaysAnimate;
				// normalFall counts the tree as lost and plays fallLeft. false plays fallRight
				// without counting.
				if (normalFall) {
					GameManager.instance.treeLostAmount ++;
					thisAnimation.Play ("fallLeft");
				} else {
					thisAnimation.Play ("fallRight");
				}
				thisMesh.localPosition = new Vector3 (0, 0, 3f);
				Invoke ("AnimationCulling", 2f);
				GameManager.instance.levelTreeList.Remove (thisTransform);
				// On level 1, a falling tree does not call StartBananaSpawn.
				if (GameManager.level != 1) {
					GameManager.instance.StartBananaSpawn ();
				}
			}
			// For any level above 0, the width is recomputed after the tree has left
			// levelTreeList.
			if (GameManager.level > 0) {
				GameManager.instance.SetLevelWidth ();
			}
		}
	}

	private void NotifyRopeChange() {
		// Works from this tree's index in levelTreeList: the next tree loses its left rope flag
		// and the previous one its right rope flag. At index 2, trees 3 and 1 are updated; at
		// index 0, only tree 1 is. If this tree is absent, IndexOf gives -1, so the tree at index
		// 0 is updated and the previous-tree step is skipped.
		int nextTreeIndex = GameManager.instance.levelTreeList.IndexOf (thisTransform) + 1;
		int preTreeIndex = GameManager.instance.levelTreeList.IndexOf (thisTransform) - 1;
		if (GameManager.instance.levelTreeList.Count > nextTreeIndex && GameManager.instance.treeControllerTable [GameManager.instance.levelTreeList [nextTreeIndex]] != null) {//if there is another tree right side
			GameManager.instance.treeControllerTable [GameManager.instance.levelTreeList [nextTreeIndex]].haveLeftRope = false;
		}
		if (preTreeIndex >= 0 && GameManager.instance.treeControllerTable [GameManager.instance.levelTreeList [preTreeIndex]] != null) {//if there is another tree left side
			GameManager.instance.treeControllerTable [GameManager.instance.levelTreeList [preTreeIndex]].haveRightRope = false;
		}
	}

	public void AnimationCulling ()
	{
		// Invoked from Dead two seconds after a fall starts.
		thisAnimation.cullingType = AnimationCullingType.BasedOnRenderers;
	}
}
