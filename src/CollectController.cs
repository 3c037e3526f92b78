using UnityEngine;
using System.Collections;

/// <summary>
/// A pickup (pool kind 2): a banana growing on a tree (TreeController) or a drop from a lumberjack
/// (meat, burgers, acorns, leaves, items). It can be taken (layer 12) by a tap, by the hero passing by
/// or by a skill; Collect sends it flying to the hero (layer 2, GameManager.bananaCollect) and its
/// reward is given.
/// </summary>
public class CollectController : MonoBehaviour {

	public objectTypes objectType;
	// Food given when a banana, meat or burger is taken.
	public int foodAmount = 10;
	public Transform thisMesh;

	internal Transform thisTransform;
	internal Animation thisAnimation;
	internal Quaternion collectRot = Quaternion.identity;
	internal float rotateSpeed;
	internal float collectSpeed;
	internal TreeController treeController;
	// Share of foodAmount given (the banana magnet skill loses some).
	internal float foodFactor = 1f;

	private Vector3 slotPos;
	private const float groundY = 0f;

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
		// Taps find a pickup by the collider on its root.
		if (GetComponent<Collider>() == null) {
			gameObject.AddComponent<BoxCollider>();
		}
	}

	/// <summary>
	/// A banana put in a tree slot (TreeController.SpawnFood) grows and can be taken; after a while it
	/// falls to the ground by itself.
	/// </summary>
	public void BananaSpawn() {
		slotPos = thisTransform.position;
		foodFactor = 1f;
		thisMesh.localRotation = Quaternion.identity;
		GameManager.SetLayer(thisTransform, 12);
		thisAnimation.Play("spawn");
		Invoke("BananaRipe", 20f + Random.Range(0f, 10f));
	}

	public void BananaRipe() {
		if (treeController == null || thisTransform.gameObject.layer != 12) {
			return;
		}
		treeController.foodControllers.Remove(this);
		BananaFall();
	}

	/// <summary>
	/// The banana leaves its tree (which gets the slot back) and drops to the ground, where it can still
	/// be taken for a while.
	/// </summary>
	internal void BananaFall() {
		CancelInvoke("BananaRipe");
		if (treeController != null) {
			treeController.AddFoodSlotDelayed(slotPos);
			treeController = null;
		}
		thisTransform.parent = null;
		StartCoroutine(FallToGround());
	}

	/// <summary>
	/// A lumberjack's drop: it falls from where he died.
	/// </summary>
	internal void Drop() {
		CancelInvoke();
		StopAllCoroutines();
		treeController = null;
		foodFactor = 1f;
		thisTransform.parent = null;
		thisMesh.localRotation = Quaternion.identity;
		GameManager.SetLayer(thisTransform, 12);
		StartCoroutine(FallToGround());
	}

	private IEnumerator FallToGround() {
		while (thisTransform.position.y > groundY) {
			thisTransform.position = new Vector3(thisTransform.position.x, Mathf.Max(groundY, thisTransform.position.y - 4f * Time.deltaTime), thisTransform.position.z);
			yield return null;
		}
		Invoke("Remove", 15f);
	}

	internal void Shake() {
		if (treeController != null) {
			thisAnimation.CrossFade("shake", 0.1f);
		}
	}

	/// <summary>
	/// Takes the pickup. fly: it flies to the hero first (GameManager.CustomUpdate, then CollectItem);
	/// otherwise it is taken at once. A banana gives its food when it arrives (BananaCollectFinish);
	/// anything else gives its reward now.
	/// </summary>
	internal void Collect(bool fly) {
		if (thisTransform.gameObject.layer != 12 || InPool()) {
			return;
		}
		CancelInvoke();
		StopAllCoroutines();
		if (treeController != null) {
			treeController.foodControllers.Remove(this);
			treeController.AddFoodSlotDelayed(slotPos);
			treeController = null;
		}
		thisTransform.parent = null;
		if (objectType != objectTypes.banana) {
			Reward();
		}
		if (fly && PlayerController.instance != null) {
			collectRot = Quaternion.identity;
			rotateSpeed = 360f;
			collectSpeed = 4f;
			GameManager.SetLayer(thisTransform, 2);
			if (!GameManager.instance.bananaCollect.Contains(this)) {
				GameManager.instance.bananaCollect.Add(this);
			}
			PlayerController.instance.bananaController.Add(this);
			if (objectType != objectTypes.banana) {
				StartCoroutine(ItemCollectFinish());
			}
		} else if (objectType == objectTypes.banana) {
			GameManager.SetLayer(thisTransform, 1);
			StartCoroutine(BananaCollectFinish(true));
		} else {
			Remove();
		}
	}

	/// <summary>
	/// A banana reached the hero: its food is added (addFood), then it goes back to the pool.
	/// </summary>
	internal IEnumerator BananaCollectFinish(bool addFood) {
		if (addFood) {
			GuiManager.instance.UpdateFoodAmount(Mathf.RoundToInt(foodAmount * foodFactor), true, false);
		}
		yield return null;
		Remove();
	}

	private IEnumerator ItemCollectFinish() {
		while (thisTransform.gameObject.layer == 2) {
			yield return null;
		}
		Remove();
	}

	private void Reward() {
		if (objectType == objectTypes.acorn) {
			GameManager.instance.acornLevelCollected++;
		} else if (objectType == objectTypes.leaf) {
			GameManager.instance.leafLevelCollected++;
		} else {
			int index = GameManager.IndexOfInt(DataManager.inventoryList, (int)objectType);
			if (index >= 0 && GameManager.instance.survivalItemCollect.Length > index) {
				GameManager.instance.survivalItemCollect[index]++;
			} else {
				// Meat and burgers are food.
				GuiManager.instance.UpdateFoodAmount(Mathf.RoundToInt(foodAmount * foodFactor), true, false);
			}
		}
	}

	private bool InPool() {
		return GameManager.instance.objectPoolTable.ContainsKey((int)objectKinds.pickup) && GameManager.instance.objectPoolTable[(int)objectKinds.pickup].ContainsKey((int)objectType) && GameManager.instance.objectPoolTable[(int)objectKinds.pickup][(int)objectType].Contains(thisTransform);
	}

	/// <summary>
	/// Back to the pool.
	/// </summary>
	public void Remove() {
		if (InPool()) {
			return;
		}
		CancelInvoke();
		StopAllCoroutines();
		GameManager.instance.bananaCollect.Remove(this);
		if (PlayerController.instance != null) {
			PlayerController.instance.bananaController.Remove(this);
		}
		treeController = null;
		thisTransform.parent = null;
		GameManager.instance.RemoveObject((int)objectKinds.pickup, (int)objectType, thisTransform, -1);
	}
}
