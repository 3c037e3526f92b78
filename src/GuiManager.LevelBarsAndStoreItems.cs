/*
 * Builds the level's action bar and its unit and action buttons, keeps the food counter and food
 * button in step with the food value, and refreshes the S window and its items. Each button is a
 * prefab instance on layer 25 with a box collider, a kinematic rigidbody and a ButtonController,
 * set up according to its button type. Food changes go through UpdateFoodAmount, called by the
 * FoodAuto coroutine or directly; each accepted change redraws a four-slot digit display through
 * SetFoodNumber and ChangeFoodNumber. The digit displays keep one object per slot and digit value,
 * show a digit by moving its object from layer 1 to layer 25, and use the old arrays to remember
 * which object is visible. ToggleSWindow refreshes every item in sItemList through the amount and
 * active checks before it opens the window.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;
public partial class GuiManager : MonoBehaviour
{
	private void CreateActionBar()
	{
		// The bar is created anew and parented under levelTopBar; each button becomes its child,
		// so moving the bar moves them all.
		actionBar = new GameObject("ActionBar").transform;
		actionBar.parent = levelTopBar;
		
		// posOffset sets where the next button goes; at 0 the first button is centred half an
		// empty-button width left of the bar.
		actionBar.localPosition = actionBarPos; float posOffset = 0.00f;
		Transform actionButton = null;
		
		if(GameManager.level != 1)
		{
			for(int i = 0; i < selectedActionsMax; i++)
			{
				// A zero entry is an empty slot; it is skipped without changing posOffset, so the
				// next filled slot takes its place.
				if(DataManager.selectedActions[i] != 0)
				{
					actionButton = CreateActionButton(DataManager.selectedActions[i], buttonTypes.action, new Vector3(actionBar.position.x + (posOffset - PrefabManager.instance.unitButtonEmpty.localScale.x * 0.5f), actionBar.position.y, actionBar.position.z));
					actionButton.parent = actionBar;

					// ActionSlotResize runs before posOffset is read, so the next offset uses this
					// button's final localPosition and localScale.
					ActionSlotResize(actionButton, i, selectedActionsMax);
					
					// Steps left past this button's half-width plus 1.2 × buttonMargin plus 0.02;
					// for example local x -0.5, scale 1 and buttonMargin 0.1 give -0.5 - 0.5 -
					// 0.12 - 0.02 = -1.14.
					posOffset = actionButton.localPosition.x - actionButton.localScale.x * 0.5f - buttonMargin * 1.2f - 0.02f;
				}
			}
		}
		else // we make special bar for level 1
		{
			// Level 1 gets one fixed button of action type 31 and ignores
			// DataManager.selectedActions.
			actionButton = CreateActionButton(31, buttonTypes.action, new Vector3(actionBar.position.x - (PrefabManager.instance.unitButtonEmpty.localScale.x * 0.5f), actionBar.position.y, actionBar.position.z));
			actionButton.parent = actionBar;
		}
	}

	private Transform CreateUnitButton(int objectType, buttonTypes buttonType, Vector3 pos, int lv = 0)
	{
		// The position of objectType in DataManager.unitList indexes both unitButtonList and
		// unitDataList, so those lists must stay in the same order.
		int objectIndex = GameManager.IndexOfInt(DataManager.unitList, objectType);
		Transform newUnitButton = (Transform)Instantiate(unitButtonList[objectIndex], pos, Quaternion.identity);
		// Layer 25 is the layer this class uses for shown GUI objects; the digit displays hide
		// objects by moving them to layer 1.
		newUnitButton.gameObject.layer = 25;
		BoxCollider box = newUnitButton.gameObject.AddComponent<BoxCollider>();

		newUnitButton.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.guiMaterialOpaque;
		
		// Being kinematic, the rigidbody lets the collider report contacts while physics never
		// moves the button.
		Rigidbody rBody = newUnitButton.gameObject.AddComponent<Rigidbody>();
		rBody.isKinematic = true;
		ButtonController buttonController = newUnitButton.gameObject.AddComponent<ButtonController>();
		buttonController.thisMesh = newUnitButton.GetComponent<MeshFilter>();
		buttonController.buttonType = buttonType;
		buttonController.objectKind = objectKinds.unit;
		buttonController.objectType = (objectTypes) objectType;

		switch(buttonType)
		{
			case buttonTypes.unit:
				buttonController.fadeTimerAnim = CreateFadeTimer(buttonController);
				buttonController.refreshTime = DataManager.unitDataList[objectIndex]["refresh"];
				// currentRefreshTime starts equal to refreshTime.
				buttonController.currentRefreshTime = buttonController.refreshTime;
				buttonController.unitCost = DataManager.unitDataList[objectIndex]["cost"];
				// Only the first button made for a type is registered; a later one with the same
				// type is built but the table keeps the first.
				if(!selectedUnitButtonTable.ContainsKey(objectType)) selectedUnitButtonTable.Add(objectType, buttonController);
				// The collider grows taller as the camera zooms in: orthographicSize 5 gives 1.1,
				// 4.6 gives 1.3, 4 gives 1.6 clamped to 1.4, and 6 gives 0.6 clamped to 1.1.
				box.size = new Vector3(1.03f, Mathf.Clamp(1.1f + (5f - touchCamera.orthographicSize) * 0.5f, 1.1f, 1.4f), 1.00f);
				break;
			case buttonTypes.upgradeSelect:
				buttonController.upgradeCost = DataManager.unitDataList[objectIndex]["upgradeCost"];
				box.size = new Vector3(1.05f, 1.05f, 1.00f);
				// Level 0 shows the button in greyscale; any other level keeps the opaque material
				// set above.
				if(lv == 0) buttonController.thisMesh.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.guiMaterialGreyscale;
				CreateUpgradeArrow(buttonController);
				buttonController.FadeEffect(false);
				break;
			case buttonTypes.unitDeSelect:
				// Deselect buttons share selectedUnitButtonTable with unit buttons, so whichever
				// is made first for a type owns the entry; this case leaves the collider as it was
				// when added.
				if(!selectedUnitButtonTable.ContainsKey(objectType)) selectedUnitButtonTable.Add(objectType, buttonController);
				break;
			default:
				box.size = new Vector3(1.05f, 1.05f, 1.00f);
				break;
		}

		return newUnitButton;
	}

	private Transform CreateActionButton(int objectType, buttonTypes buttonType, Vector3 pos, int lv = 0)
	{
		// As with units, the index found in DataManager.actionList is used for both
		// actionButtonList and actionDataList.
		int objectIndex = GameManager.IndexOfInt(DataManager.actionList, objectType);
		Transform newActionButton = (Transform)Instantiate(actionButtonList[objectIndex], pos, Quaternion.identity);
		newActionButton.gameObject.layer = 25;
		newActionButton.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.guiMaterialOpaque;

		BoxCollider box = newActionButton.gameObject.AddComponent<BoxCollider>();

		Rigidbody rBody = newActionButton.gameObject.AddComponent<Rigidbody>();
		rBody.isKinematic = true;
		ButtonController buttonController = newActionButton.gameObject.AddComponent<ButtonController>();
		buttonController.buttonType = buttonType;
		buttonController.objectKind = objectKinds.action;
		buttonController.objectType = (objectTypes) objectType;
		buttonController.thisMesh = newActionButton.GetComponent<MeshFilter>();

		switch(buttonType)
		{
			case buttonTypes.action:
				buttonController.fadeTimerAnim = CreateFadeTimer(buttonController);
				buttonController.refreshTime = DataManager.actionDataList[objectIndex]["refresh"];
				buttonController.currentRefreshTime = buttonController.refreshTime;
				// Only the first action button of a type is kept in selectedActionButtonTable.
				if(!selectedActionButtonTable.ContainsKey(objectType)) selectedActionButtonTable.Add(objectType, buttonController);
				// Same zoom-dependent height as unit buttons, clamped to 1.1–1.4.
				box.size = new Vector3(1.03f, Mathf.Clamp(1.1f + (5f - touchCamera.orthographicSize) * 0.5f, 1.1f, 1.4f), 1.00f);
				break;
			case buttonTypes.upgradeSelect:
				buttonController.upgradeCost = DataManager.actionDataList[objectIndex]["upgradeCost"];
				box.size = new Vector3(1.05f, 1.05f, 1.00f);
				if(lv == 0) buttonController.thisMesh.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.guiMaterialGreyscale;
				CreateUpgradeArrow(buttonController);
				buttonController.FadeEffect(false);
				break;
			default:
				box.size = new Vector3(1.05f, 1.05f, 1.00f);
				break;
		}

		return newActionButton;
	}

	private Animation CreateFadeTimer(ButtonController controller)
	{
		// The timer is placed relative to the button's thisTransform, 0.61 below it and 1.5 nearer
		// on z, then parented so it follows the button.
		Transform fadeTimer = (Transform)Instantiate(PrefabManager.instance.fadeTimer, new Vector3(controller.thisTransform.position.x + 0.01f, controller.thisTransform.position.y - 0.61f, controller.thisTransform.position.z - 1.50f), Quaternion.identity);
		fadeTimer.parent = controller.thisTransform;
		Animation anim = fadeTimer.GetComponentInChildren<Animation>();
		anim.cullingType = AnimationCullingType.BasedOnRenderers;
		// With speed 0 the idle clip does not advance by itself.
		anim["idle"].speed = 0f;
		return anim;
	}

	private void CreateFoodField(Vector3 pos)
	{
		// The instance is kept in foodButton, which UpdateFoodAmount switches on and off.
		foodButton = (ButtonController)Instantiate(PrefabManager.instance.foodField, pos, Quaternion.identity);

		foodButton.transform.parent = unitBar;
	}
	
	private IEnumerator FoodAuto()
	{
		// The state is tested only at the top of each pass, before the wait.
		while(GameManager.instance.gameState == gameStates.running)
		{
			// foodRefreshTime is read on every pass, so a change to it applies from the next wait.
			yield return new WaitForSeconds(GameManager.instance.foodRefreshTime);

			// Not forced, so the automatic +1 stops at the current limit.
			UpdateFoodAmount(1, false, false);
		}
	}
	
	internal void UpdateFoodAmount(int amount, bool anim = false, bool force = true)
	{
		// A change that would make food negative is dropped completely: no redraw, no
		// UnitButtonCheck, no button update.
		if(GameManager.instance.foodAmount + amount >= 0)
		{
			// foodLevel counts from 1, hence the -1 index. Without force, a result above the limit
			// is ignored, not clamped: limit 50 and food 50 plus 1 gives 51, so nothing changes.
			// With force the limit is not checked.
			if(force || GameManager.instance.foodAmount + amount <= GameManager.instance.foodLimit[GameManager.instance.foodLevel - 1])
			{
				if(force || GameManager.instance.foodAmount + amount < GameManager.instance.foodLimit[GameManager.instance.foodLevel - 1])
				{
					GameManager.instance.foodAmount += amount;
					SetFoodNumber(GameManager.instance.foodAmount, anim);
				}
				else
				{
					// Reached only when the result equals the limit exactly, for example 49 + 1
					// with limit 50, so food becomes the limit.
					GameManager.instance.foodAmount = GameManager.instance.foodLimit[GameManager.instance.foodLevel - 1];
					SetFoodNumber(GameManager.instance.foodAmount, anim);
				}

				// Runs after every accepted change, including ones that leave the value at the
				// limit.
				UnitButtonCheck();

				if(foodButton != null)
				{
					// The food button is active only while a higher food level exists and food
					// covers the cost of the current level's upgrade.
					if(GameManager.instance.foodLevel < GameManager.instance.foodMaxLevel && GameManager.instance.foodAmount >= GameManager.instance.foodUpgradeCost[GameManager.instance.foodLevel - 1])
					{ foodButton.FoodButtonToggle(true); }
					else
					{ foodButton.FoodButtonToggle(false); }
				}
			}
		}
	}

	internal void SetFoodLimitNumber(int amount, bool anim = false)
	{
		// The display has four slots, so larger values show as 9999.
		if(amount > 9999) { amount = 9999; }
		
		// For 0 or less the digit array is not recomputed and the ones slot is left as it was.
		if(amount > 0)
		{
			foodLimitAmountArray = ToDigitArray(amount, 4);
			
			ChangeFoodNumber(ref foodLimitNumber, ref foodLimitAmountArray, ref oldFoodLimitAmountArray, 3, anim);
		}
		
		if(amount >= 10)
		{
			ChangeFoodNumber(ref foodLimitNumber, ref foodLimitAmountArray, ref oldFoodLimitAmountArray, 2, anim);
		}
		else if(foodLimitNumber[2, oldFoodLimitAmountArray[2]].gameObject.layer != 1)
		{
			foodLimitNumber[2, oldFoodLimitAmountArray[2]].gameObject.layer = 1; //turn off object
			// Resetting the remembered digit to 0 makes ChangeFoodNumber show the slot again later
			// even if its digit is 0, as when the value passes from 99 to 100.
			oldFoodLimitAmountArray[2] = 0;
		}
		
		if(amount >= 100)
		{
			ChangeFoodNumber(ref foodLimitNumber, ref foodLimitAmountArray, ref oldFoodLimitAmountArray, 1, anim);
		}
		else if(foodLimitNumber[1, oldFoodLimitAmountArray[1]].gameObject.layer != 1)
		{
			foodLimitNumber[1, oldFoodLimitAmountArray[1]].gameObject.layer = 1; //turn off object
			oldFoodLimitAmountArray[1] = 0;
		}
		
		if(amount >= 1000)
		{
			ChangeFoodNumber(ref foodLimitNumber, ref foodLimitAmountArray, ref oldFoodLimitAmountArray, 0, anim);
			
			// The whole number display, the digits' grandparent, moves to
			// foodLimitThousandPosition so that it has room for four digits.
			if(foodLimitNumber[0, 0].parent.parent.localPosition.x != foodLimitThousandPosition)
			{ foodLimitNumber[0, 0].parent.parent.localPosition = new Vector2(foodLimitThousandPosition, foodLimitNumber[0, 0].parent.localPosition.y); }
		}
		else if(foodLimitNumber[0, oldFoodLimitAmountArray[0]].gameObject.layer != 1)
		{
			foodLimitNumber[0, oldFoodLimitAmountArray[0]].gameObject.layer = 1; //turn off object
			oldFoodLimitAmountArray[0] = 0;
			
			// Moves back to foodLimitHundredPosition, but only here, when a shown thousands digit
			// is being hidden.
			if(foodLimitNumber[0, 0].parent.parent.localPosition.x != foodLimitHundredPosition)
			{ foodLimitNumber[0, 0].parent.parent.localPosition = new Vector2(foodLimitHundredPosition, foodLimitNumber[0, 0].parent.localPosition.y); }
		}
	}
	
	private void SetFoodNumber(int amount, bool anim = false)
	{
		if(amount > 9999) { amount = 9999; }
		
		// Unlike the limit display, 0 counts here, so a food value of 0 still shows its ones
		// digit.
		if(amount >= 0)
		{
			// Slot 3 is the ones digit and slot 0 the thousands. Higher slots are shown only when
			// the value reaches 10, 100 and 1000; 0 shows in the ones digit.
			foodAmountArray = ToDigitArray(amount, 4);
			
			ChangeFoodNumber(ref foodNumber, ref foodAmountArray, ref oldFoodAmountArray, 3, anim);
		}
		
		if(amount >= 10)
		{
			ChangeFoodNumber(ref foodNumber, ref foodAmountArray, ref oldFoodAmountArray, 2, anim);
		}
		else if(foodNumber[2, oldFoodAmountArray[2]].gameObject.layer != 1)
		{
			foodNumber[2, oldFoodAmountArray[2]].gameObject.layer = 1; //turn off object
			oldFoodAmountArray[2] = 0;
		}
		
		if(amount >= 100)
		{
			ChangeFoodNumber(ref foodNumber, ref foodAmountArray, ref oldFoodAmountArray, 1, anim);
		}
		else if(foodNumber[1, oldFoodAmountArray[1]].gameObject.layer != 1)
		{
			foodNumber[1, oldFoodAmountArray[1]].gameObject.layer = 1; //turn off object
			oldFoodAmountArray[1] = 0;
		}
		
		if(amount >= 1000)
		{
			ChangeFoodNumber(ref foodNumber, ref foodAmountArray, ref oldFoodAmountArray, 0, anim);
		}
		else if(foodNumber[0, oldFoodAmountArray[0]].gameObject.layer != 1)
		{
			foodNumber[0, oldFoodAmountArray[0]].gameObject.layer = 1; //turn off object
			oldFoodAmountArray[0] = 0;
		}
	}
	
	/// <summary>
	/// number is a grid of digit objects indexed by slot and digit value; the arrays are passed by
	/// ref but only their elements are written.
	/// </summary>
	private void ChangeFoodNumber(ref Transform[,] number, ref int[] amountArray, ref int[] oldAmountArray, int digitSlot, bool anim = false)
	{
		if(amountArray.Length > digitSlot)
		{
			// A slot is redrawn when its digit changes or when its remembered digit is 0. For
			// example, old 0 and new 0 hide and show the same object, so a slot that was hidden
			// becomes shown.
			if(amountArray[digitSlot] != oldAmountArray[digitSlot] || oldAmountArray[digitSlot] == 0)
			{
				number[digitSlot, oldAmountArray[digitSlot]].gameObject.layer = 1; //turn off object
				number[digitSlot, amountArray[digitSlot]].gameObject.layer = 25;
				oldAmountArray[digitSlot] = amountArray[digitSlot];
			}
		}

		// The animation on the slot's parent plays on every call with anim set, even when the
		// digit did not change.
		if(anim)
		{
			number[digitSlot, 0].parent.GetComponent<Animation>().Play();
		}
	}
	
	internal void ToggleSWindow(Scat cat = Scat.i, int type = -1, bool fadeOut = true, bool fadeIn = true)
	{
		if(!sWindowOpen)
		{
			// Opening clears any drag target and sets sLayer to 28.
			dragTransform = null; sLayer = 28;
			// Every item's amount badge and lock state is refreshed before the window is shown.
			foreach(ButtonController sItemCon in sItemList) { sItemAmountCheck(sItemCon); sItemActiveCheck(sItemCon); }
			if(SManager.dataReady) SManager.CheckData();
			// When the data is not marked updated, it is updated and every item's text is
			// rewritten from it.
			if(!SManager.dataUpdated) { SManager.UpdateData(); UpdateSText(); }
			
			// Categories i, u and s select tab controllers 0, 1 and 2.
			switch(cat)
			{
				case Scat.i: PrefabManager.instance.sTabsControllers[0].sCatSwitch(); break;
				case Scat.u: PrefabManager.instance.sTabsControllers[1].sCatSwitch(); break;
				case Scat.s: PrefabManager.instance.sTabsControllers[2].sCatSwitch(); break;
			}
			
			if(sDragTransform != null)
			{
				if(type >= 0 && GameManager.IntArrayContains(SManager.sList, type))
				{
					foreach(ButtonController sItemCon in sItemList)
					{
						if((int)sItemCon.objectType == type)
						{
							// Scrolls so the matching item sits about 5 units in: item x 12 with
							// sDragLimitX 10 gives 5 - 12 = -7; item x 2 gives 3, clamped to 0.
							// Only the first match is used.
							sDragTransform.localPosition = new Vector3(Mathf.Clamp(5f - sItemCon.transform.localPosition.x, -sDragLimitX, 0f), sDragTransform.localPosition.y, sDragTransform.localPosition.z);
							break;
						}
					}
				}
				else
				{
					sDragTransform.localPosition = new Vector3(0, sDragTransform.localPosition.y, sDragTransform.localPosition.z);
				}
			}
			
			StartCoroutine(ToggleWindow(PrefabManager.instance.sWindow, fadeOut, fadeIn, PrefabManager.instance.sCamera));
			sWindowOpen = true;
			// Started by name so that StopCoroutine("DragS") on close can stop it; with
			// mapTutorial 3 dragging is not started.
			if(DataManager.mapTutorial != 3) StartCoroutine("DragS");
		}
		else
		{
			// Closing stops dragging, closes the confirm and wait windows, and passes no camera to
			// ToggleWindow.
			StopCoroutine("DragS"); dragTransform = null;
			ToggleSConfirmWindow(false);
			ToggleSWaitWindow(false);
			StartCoroutine(ToggleWindow(PrefabManager.instance.sWindow, fadeOut, fadeIn, null));
			sWindowOpen = false;
		}
	}

	private void UpdateSText()
	{
		foreach(ButtonController sCtrl in PrefabManager.instance.sTabsControllers)
		{
			// Iterating a Transform visits its direct children; only those present in buttonList
			// get text.
			foreach(Transform sCon in sCtrl.scContainerTransform)
			{
				if(buttonList.ContainsKey(sCon)) { SetSItemText(buttonList[sCon]); }
			}
		}
	}
	
	internal void SetSItemText(ButtonController sItem)
	{
		if(GameManager.IntArrayContains(SManager.sList, (int)sItem.objectType) && sItem != null)
		{
			if(sItem.textMesh != null)
			{
				// The title comes from the sData row at the same index as the item's type in
				// SManager.sList.
				sItem.textMesh.text = (string)SManager.sData[GameManager.IndexOfInt(SManager.sList, (int)sItem.objectType)]["title"];
			}

			if(sItem.sp != null)
			{
				// With curr 1 the price text comes from SManager.GetP; otherwise the item's own
				// UpdateHardPrice sets it after the font change.
				if((int)SManager.sData[GameManager.IndexOfInt(SManager.sList, (int)sItem.objectType)]["curr"] == 1)
				{
					sItem.sp.text = "" + SManager.GetP((int)sItem.objectType);
				}
				else
				{
					// The font, material and character size are copied only when the font differs,
					// so repeated calls do not reassign them.
					if(PrefabManager.instance.fontArial != null && sItem.sp.font != PrefabManager.instance.fontArial.font)
					{
						
						sItem.sp.font = PrefabManager.instance.fontArial.font;
						sItem.sp.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.fontArial.GetComponent<Renderer>().sharedMaterial;
						sItem.sp.characterSize = PrefabManager.instance.fontArial.characterSize;
					}
					sItem.UpdateHardPrice();
				}
			}
		}
	}
	
	internal void sItemAmountCheck(ButtonController sItem)
	{
		if(sItem.sAmount != null)
		{
			int index = -1, amount = 0;
			// Among sUnlock items only upgradeReset, playerCap and category s read a stored
			// amount; the rest stay at 0.
			if(sItem.objectKind == objectKinds.sUnlock)
			{
				if(sItem.objectType == objectTypes.upgradeReset || sItem.objectType == objectTypes.playerCap || sItem.sCat == Scat.s)
				{
					index = GameManager.IndexOfInt(DataManager.unlockList, (int)sItem.objectType);
					if(index >= 0 && DataManager.unlockDataList.Length > index && DataManager.unlockDataList[index] != null)
					{
						amount = DataManager.unlockDataList[index]["amount"];
					}
				}
			}
			else
			{
				index = GameManager.IndexOfInt(DataManager.inventoryList, (int)sItem.objectType);
				if(index >= 0 && DataManager.inventoryData.Length > index && DataManager.inventoryData[index] != null)
				{
					amount = DataManager.inventoryData[index]["amount"];
				}
			}
			
			// Category s always shows its badge, even when the amount is 0.
			if(amount > 0 || sItem.sCat == Scat.s)
			{
				sItem.sAmount.transform.parent.gameObject.SetActive(true);
				
				if(sItem.sCat == Scat.s)
				{
					// Stored amount 0 shows Level 1 and 10 shows Level 11; above 9 the text is
					// made slightly smaller.
					sItem.sAmount.text = "Level " + Mathf.Clamp(amount + 1, 1, 99);
					if(amount > 9){ sItem.sAmount.characterSize = 0.092f; } else{ sItem.sAmount.characterSize = 0.1f; }
				}
				else
				{
					sItem.sAmount.text = "" + Mathf.Clamp(amount, 0, 99);
					
					// An owned powerup shows FREE in place of its price and hides thisMesh2.
					if(sItem.objectKind == objectKinds.powerup && sItem.sp != null && sItem.thisMesh2 != null)
					{
						sItem.sp.text = "FREE";
						sItem.sp.transform.localPosition = new Vector3(-0.12f, sItem.sp.transform.localPosition.y, sItem.sp.transform.localPosition.z);
						sItem.thisMesh2.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				// Reverses the FREE state once the amount drops to 0: thisMesh2 returns, the price
				// moves back and is rewritten.
				if(sItem.objectKind == objectKinds.powerup && !sItem.thisMesh2.gameObject.activeSelf)
				{
					sItem.thisMesh2.gameObject.SetActive(true);
					sItem.sp.transform.localPosition = new Vector3(0.13f, sItem.sp.transform.localPosition.y, sItem.sp.transform.localPosition.z);
					SetSItemText(sItem);
				}
				sItem.sAmount.transform.parent.gameObject.SetActive(false);
			}
		}
	}
	
	internal void sItemActiveCheck(ButtonController sItem)
	{
		// Only category u unlock items whose type is in DataManager.unlockList are handled.
		if(sItem != null && sItem.sCat == Scat.u && sItem.objectKind == objectKinds.sUnlock && GameManager.IntArrayContains(DataManager.unlockList, (int)sItem.objectType))
		{
			int index = GameManager.IndexOfInt(DataManager.unlockList, (int)sItem.objectType);
			if(DataManager.unlockDataList.Length > index && DataManager.unlockDataList[index] != null)
			{
				if(sItem.objectType == objectTypes.mapUnlock)
				{
					// While the stored amount is below 4, the buy button shows that amount.
					if(DataManager.unlockDataList[index]["amount"] < 4 && PrefabManager.instance.buyUnlockMapButton != null)
					{
						if(PrefabManager.instance.buyUnlockMapButton.textMesh != null)
						{
							PrefabManager.instance.buyUnlockMapButton.textMesh.text = DataManager.unlockDataList[index]["amount"].ToString();
						}
						// The description, wrapped at 2.9, has "first" replaced by the upper-cased
						// ordinal of amount + 1.
						WrapText(sItem.sd, SManager.sData[GameManager.IndexOfInt(SManager.sList, (int)sItem.objectType)]["desc"].ToString().Replace("first", TextManager.GetOrdinal(DataManager.unlockDataList[index]["amount"] + 1).ToUpper()), 2.9f);
					}
					else
					{
						// Otherwise the buy button is hidden by moving it to layer 1.
						GameManager.SetLayer(PrefabManager.instance.buyUnlockMapButton.transform, 1);
					}
				}
				else if(sItem.objectType == objectTypes.upgradeReset || sItem.objectType == objectTypes.playerCap || sItem.objectType == objectTypes.unitSlotAdd || sItem.objectType == objectTypes.actionSlotAdd)
				{
				}
				else if(GameManager.IntArrayContains(DataManager.unitList, (int)sItem.objectType) && DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, (int)sItem.objectType)]["lv"] > 0)
				{
					// A unit already at a level above 0 is unlocked; its unlock amount becomes
					// sLevel.
					sItem.sItemUnLock();
					sItem.sLevel = DataManager.unlockDataList[index]["amount"];
					
					if(sItem.sLevel > 0)
					{
						// Stars fill from index 2 downward: level 1 shows star 2, level 2 stars 2
						// and 1, and level 3 all stars and deactivates the item.
						if(sItem.sLevel == 3)
						{
							sItem.sItemDeActivate();
							foreach(Transform star in sItem.stars) star.gameObject.SetActive(true);
						}
						else if(sItem.sLevel == 2)
						{
							if(sItem.stars.Length > 2)
							{
								if(sItem.stars[2] != null) sItem.stars[2].gameObject.SetActive(true);
								if(sItem.stars[1] != null) sItem.stars[1].gameObject.SetActive(true);
								if(sItem.stars[0] != null) sItem.stars[0].gameObject.SetActive(false);
							}
						}
						else if(sItem.sLevel == 1 && sItem.stars.Length > 2)
						{
							if(sItem.stars[2] != null) sItem.stars[2].gameObject.SetActive(true);
							if(sItem.stars[1] != null) sItem.stars[1].gameObject.SetActive(false);
							if(sItem.stars[0] != null) sItem.stars[0].gameObject.SetActive(false);
						}
					}
					else
						foreach(Transform star in sItem.stars) star.gameObject.SetActive(false);
				}
				else
				{
					// Units at level 0 and any other types are locked with every star hidden.
					sItem.sItemLock();
					foreach(Transform star in sItem.stars) star.gameObject.SetActive(false);
				}
			}
		}
	}
	
	internal void SetSItemLabel(ButtonController sItem)
	{
		// Both the label text and its backing mesh are needed; without either, nothing is changed.
		if(sItem.textMesh2 != null && sItem.thisMesh3 != null)
		{
			switch(sItem.sCat)
			{
				case Scat.i:
					
					// bagBundleO gets no label in category i.
					if(sItem.objectType != objectTypes.bagBundleO) {
					if(sItem.objectType == objectTypes.inventoryMelon || sItem.objectType == objectTypes.inventoryMushroom)
					{
						sItem.textMesh2.text = TextManager.GetText("sLabel consumable");
						sItem.sLabelColor = new Color(0.35f, 0.2f, 1f, 1f);
						// Renderer.material gives this renderer its own material copy, so the tint
						// does not spread to other labels.
						sItem.thisMesh3.GetComponent<Renderer>().material.color = sItem.sLabelColor;
					}
					else
					{
						sItem.textMesh2.text = TextManager.GetText("sLabel powerup");
						sItem.sLabelColor = new Color(0.0f, 0.7f, 1f, 1f);
						sItem.thisMesh3.GetComponent<Renderer>().material.color = sItem.sLabelColor;
					}
					}
					break;
				case Scat.u:
					// In category u, playerCap gets the extra life label and every other item the
					// elite skill label.
					if(sItem.objectType == objectTypes.playerCap)
					{
						sItem.textMesh2.text = TextManager.GetText("sLabel extra life");
						sItem.sLabelColor = new Color(0.9f, 0.0f, 0.0f, 1f);
						sItem.thisMesh3.GetComponent<Renderer>().material.color = sItem.sLabelColor;
					}
					else
					{
						sItem.textMesh2.text = TextManager.GetText("sLabel elite skill");
						sItem.sLabelColor = new Color(0.6f, 0.0f, 1f, 1f);
						sItem.thisMesh3.GetComponent<Renderer>().material.color = sItem.sLabelColor;
					}
					break;
				case Scat.s:
					
					// In category s, foodLimit and foodTime get the food label; every other item
					// gets the trees label.
					if(sItem.objectType == objectTypes.foodLimit || sItem.objectType == objectTypes.foodTime)
					{
						sItem.textMesh2.text = TextManager.GetText("sLabel food");
						sItem.sLabelColor = new Color(0.0f, 0.6f, 0.7f, 1f);
						sItem.thisMesh3.GetComponent<Renderer>().material.color = sItem.sLabelColor;
					}
					else
					{
						sItem.textMesh2.text = TextManager.GetText("sLabel trees");
						sItem.sLabelColor = new Color(0f, 0.8f, 0.3f, 1f);
						sItem.thisMesh3.GetComponent<Renderer>().material.color = sItem.sLabelColor;
					}
					break;
			}
		}
	}
}
