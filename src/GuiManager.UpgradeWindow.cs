/*
 * Builds and drives the upgrade window: CreateUpgradeWindow styles and localizes its text meshes,
 * creates the unit and action select buttons, scales the window to the camera offsets and opens
 * the first tab. ToggleUpgradeDetails fills the details panel for one unit or action from
 * DataManager's per-object dictionaries, shows or hides parts by moving them between the Gui and
 * Default layers, and sets the upgrade, unlock, reset and buy buttons. Upgrade chooses between a
 * leaf-paid level-up and an acorn-paid unlock, raises the level through UpgradeObject and
 * refreshes through UpgradeUpdate. UpgradeUpdate re-runs ToggleUpgradeDetails and restarts the
 * UpgradeEffect background flash, and portrait animations return to idle through a named Invoke of
 * unitPortraitPlayIdle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GuiManager : MonoBehaviour {

	/// <summary>
	/// Sets up the upgrade window's styling, select buttons and scale, then opens tab 0. The
	/// Chinese branch moves objects relative to their current positions, so each extra call would
	/// shift them again.
	/// </summary>
	private void CreateUpgradeWindow () {
		// Create Colors
		PrefabManager.instance.upgradeWindowTitle.GetComponent<Renderer>().material.color = colorBrown;
		PrefabManager.instance.upgradeDetailsUpgradeCost.GetComponent<Renderer>().material.color = colorYellow;
		PrefabManager.instance.upgradeDetailsTitle.GetComponent<Renderer>().material.color = colorUnitLight;
		PrefabManager.instance.upgradeDetailsSpecialTitle.GetComponent<Renderer>().material.color = colorEpicLight;
		PrefabManager.instance.upgradeLevelText.GetComponent<Renderer>().material.color = colorMilk;
		PrefabManager.instance.upgradeNextHp.GetComponent<Renderer>().material.color = colorGreen;
		PrefabManager.instance.upgradeNextDmg.GetComponent<Renderer>().material.color = colorGreen;

		// Do language stuff
		if (DataManager.language != languages.en) {
			// English keeps the texts already set on the prefabs. Every other language replaces
			// these three labels with strings from TextManager.
			PrefabManager.instance.upgradeWindowTitle.text = TextManager.GetText("upgrades");
			PrefabManager.instance.upgradeDetailsSpecialTitle.text = TextManager.GetText("epic ability");
			PrefabManager.instance.upgradeLevelText.text = TextManager.GetText("level");

			if (DataManager.language == languages.cn) {
				// Chinese text gets smaller character sizes and tighter line spacing. The small
				// position shifts below keep the resized blocks lined up.
				PrefabManager.instance.upgradeWindowTitle.characterSize = 0.18f;

				PrefabManager.instance.upgradeDetailsTitle.characterSize = 0.13f;

				PrefabManager.instance.upgradeDetailsText.characterSize = 0.13f;
				PrefabManager.instance.upgradeDetailsText.lineSpacing = 0.8f;
				PrefabManager.instance.upgradeDetailsText.transform.position = new Vector3(PrefabManager.instance.upgradeDetailsText.transform.position.x, PrefabManager.instance.upgradeDetailsText.transform.position.y + 0.04f, PrefabManager.instance.upgradeDetailsText.transform.position.z);

				PrefabManager.instance.upgradeDetailsSpecialTitle.characterSize = 0.13f;
				PrefabManager.instance.upgradeDetailsSpecialTitle.transform.position = new Vector3(PrefabManager.instance.upgradeDetailsSpecialTitle.transform.position.x, PrefabManager.instance.upgradeDetailsSpecialTitle.transform.position.y - 0.37f, PrefabManager.instance.upgradeDetailsSpecialTitle.transform.position.z);

				PrefabManager.instance.upgradeDetailsSpecialText.characterSize = 0.13f;
				PrefabManager.instance.upgradeDetailsSpecialText.lineSpacing = 0.8f;
				PrefabManager.instance.upgradeDetailsSpecialText.transform.position = new Vector3(PrefabManager.instance.upgradeDetailsSpecialText.transform.position.x, PrefabManager.instance.upgradeDetailsSpecialText.transform.position.y + 0.09f, PrefabManager.instance.upgradeDetailsSpecialText.transform.position.z);

				PrefabManager.instance.upgradeLevelText.characterSize = 0.135f;

				// The level number, upgrade cost and reset amount switch to the number font and
				// its material. The details level uses the helsinkiWhite material instead.
				PrefabManager.instance.upgradeDetailsLevel.font = PrefabManager.instance.fontNumber.font;
				PrefabManager.instance.upgradeDetailsLevel.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.helsinkiWhite;
				PrefabManager.instance.upgradeDetailsLevel.transform.position = new Vector3(PrefabManager.instance.upgradeDetailsLevel.transform.position.x - 0.3f, PrefabManager.instance.upgradeDetailsLevel.transform.position.y, PrefabManager.instance.upgradeDetailsLevel.transform.position.z);
				PrefabManager.instance.upgradeDetailsLevel.characterSize = 0.1f;

				PrefabManager.instance.upgradeDetailsHp.characterSize = 0.12f;

				PrefabManager.instance.upgradeDetailsDmg.characterSize = 0.12f;

				PrefabManager.instance.upgradeNextHp.characterSize = 0.12f;

				PrefabManager.instance.upgradeNextDmg.characterSize = 0.12f;

				PrefabManager.instance.upgradeDetailsUpgradeCost.font = PrefabManager.instance.fontNumber.font;
				PrefabManager.instance.upgradeDetailsUpgradeCost.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.fontNumber.GetComponent<Renderer>().sharedMaterial;
				PrefabManager.instance.upgradeDetailsUpgradeCost.characterSize = 0.105f;
				PrefabManager.instance.upgradeDetailsUpgradeCost.transform.localScale = new Vector3(0.85f, 1, 1);
				PrefabManager.instance.upgradeDetailsUpgradeCost.transform.position = new Vector3(PrefabManager.instance.upgradeDetailsUpgradeCost.transform.position.x - 0.05f, PrefabManager.instance.upgradeDetailsUpgradeCost.transform.position.y, PrefabManager.instance.upgradeDetailsUpgradeCost.transform.position.z);

				PrefabManager.instance.upgradeResetAmount.font = PrefabManager.instance.fontNumber.font;
				PrefabManager.instance.upgradeResetAmount.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.fontNumber.GetComponent<Renderer>().sharedMaterial;
				PrefabManager.instance.upgradeResetAmount.characterSize = 0.1f;
				PrefabManager.instance.upgradeResetAmount.transform.localScale = new Vector3(0.85f, 1, 1);
				PrefabManager.instance.upgradeResetAmount.transform.localPosition = new Vector3(PrefabManager.instance.upgradeResetAmount.transform.localPosition.x + 0.08f, PrefabManager.instance.upgradeResetAmount.transform.localPosition.y, PrefabManager.instance.upgradeResetAmount.transform.localPosition.z);
			}

		}

		// Create Unit Select Buttons
		if (buttonList.ContainsKey(PrefabManager.instance.upgradeTabUnits.parent)) {
			// Select buttons are attached only to a tab that is already registered in buttonList.
			// The created group is parented under that tab's parent.
			buttonList[PrefabManager.instance.upgradeTabUnits.parent].selectButtons = CreateUpgradeSelectButtons(objectKinds.unit);
			buttonList[PrefabManager.instance.upgradeTabUnits.parent].selectButtons.parent = PrefabManager.instance.upgradeTabUnits.parent;
		}

		// Create Action Select Buttons
		if (buttonList.ContainsKey(PrefabManager.instance.upgradeTabActions.parent)) {
			buttonList[PrefabManager.instance.upgradeTabActions.parent].selectButtons = CreateUpgradeSelectButtons(objectKinds.action);
			buttonList[PrefabManager.instance.upgradeTabActions.parent].selectButtons.parent = PrefabManager.instance.upgradeTabActions.parent;
		}

		// Scale Window if needed
		if (cameraHOffset != 0 || cameraVOffset != 0) {
			if (cameraHOffset > cameraVOffset) {
				// Example: cameraVOffset 2.5 gives 7.5/10 = 0.75, so the x and y scale become
				// 1.25.
				PrefabManager.instance.upgradeWindow.localScale = new Vector3(1 + (1 - 7.5f / (7.5f + cameraVOffset)), 1 + (1 - 7.5f / (7.5f + cameraVOffset)), 1);
			} else {
				// Example: cameraHOffset 1 gives 5/6 ≈ 0.833, so the x and y scale become about
				// 1.167.
				PrefabManager.instance.upgradeWindow.localScale = new Vector3(1 + (1 - 5f / (5f + cameraHOffset)), 1 + (1 - 5f / (5f + cameraHOffset)), 1);
			}
		}

		// Toggle First Tab
		ToggleUpgradeTabs(0);

		// Check if Upgrade Notification Should Be Active
		PrefabManager.instance.mapUpgradeButton.UpgradeNotification();
	}

	/// <summary>
	/// Refreshes the details panel for one object. objectKind and objectType are the int values of
	/// the objectKinds and objectTypes enums. The stat and button parts always refresh. Portrait,
	/// title, description, special text, buy buttons and sounds refresh only when changeAll is true
	/// or the type differs from the one the upgrade button currently holds.
	/// </summary>
	internal void ToggleUpgradeDetails (int objectKind, int objectType, bool changeAll = false) {
		// Toggle Select Button
		int arrayNumber = 0;
		// If objectKind is neither unit nor action, dic stays empty and the first read of "lv"
		// below throws KeyNotFoundException.
		Dictionary<string, int> dic = new Dictionary<string, int>();
		Dictionary<string, string> dicText = new Dictionary<string, string>();
		// The wrap width follows the window scale. For example, a scale of 1.25 gives 8.875, and
		// the special text wraps at 60% of that.
		float textLimit = 7.1f * PrefabManager.instance.upgradeWindow.localScale.x;
		foreach (Transform selectButton in upgradeSelectButtonList) {
			// The button for the object being shown is deactivated as the current selection, and
			// every other select button is activated.
			if ((int)buttonList[selectButton].objectType == objectType) {
				buttonList[selectButton].DeActivateButton();
			} else {
				buttonList[selectButton].ActivateButton();
			}
		}

		// Toggle Stats
		switch (objectKind) {
			case (int)objectKinds.unit:
				arrayNumber = GameManager.IndexOfInt(DataManager.unitList, objectType);
				dic = DataManager.unitDataList[arrayNumber];
				dicText = DataManager.unitUpgradeDataList[arrayNumber];

				// Displayed stats are the calculated values times 4. Actions use the same formulas
				// but show "-" when their base stat is 0.
				PrefabManager.instance.upgradeDetailsHp.text = "" + GameManager.CalculateUnitHp(dic["lv"], dic["hp"]) * 4;
				PrefabManager.instance.upgradeDetailsDmg.text = "" + GameManager.CalculateUnitDamage(dic["lv"], dic["dmg"]) * 4;

				// Show unlock button
				int unlockNumber = GameManager.IndexOfInt(DataManager.unlockList, objectType);
				int amount = -1;
				if (unlockNumber >= 0 && DataManager.unlockDataList.Length > unlockNumber && DataManager.unlockDataList[unlockNumber] != null) {
					amount = DataManager.unlockDataList[unlockNumber]["amount"];
					// An unlock amount from 0 to 2 puts the unlock button on the Gui layer, and
					// above 2 it goes to Default. A negative amount leaves the layer unchanged.
					// The special-ability block shows only when the unit has an entry in the
					// unlock data.
					if (amount >= 0 && amount < 3) {
						GameManager.SetLayer(PrefabManager.instance.upgradeUnlockButton.transform, (int)layerTypes.Gui);
					} else if (amount > 2) {
						GameManager.SetLayer(PrefabManager.instance.upgradeUnlockButton.transform, (int)layerTypes.Default);
					}
					PrefabManager.instance.upgradeDetailsSpecialTitle.transform.parent.gameObject.SetActive(true);
				} else {
					PrefabManager.instance.upgradeDetailsSpecialTitle.transform.parent.gameObject.SetActive(false);
				}
				PrefabManager.instance.upgradeUnlockButton.objectType = (objectTypes)objectType;
				break;
			case (int)objectKinds.action:
				PrefabManager.instance.upgradeDetailsSpecialTitle.transform.parent.gameObject.SetActive(false);
				arrayNumber = GameManager.IndexOfInt(DataManager.actionList, objectType);
				dic = DataManager.actionDataList[arrayNumber];
				dicText = DataManager.actionUpgradeDataList[arrayNumber];
				if (dic["hp"] == 0) {
					PrefabManager.instance.upgradeDetailsHp.text = "-";
				} else {
					PrefabManager.instance.upgradeDetailsHp.text = "" + GameManager.CalculateUnitHp(dic["lv"], dic["hp"]) * 4;
				}
				if (dic["dmg"] == 0) {
					PrefabManager.instance.upgradeDetailsDmg.text = "-";
				} else {
					PrefabManager.instance.upgradeDetailsDmg.text = "" + GameManager.CalculateUnitDamage(dic["lv"], dic["dmg"]) * 4;
				}
				break;
			default:
				break;
		}

		// Calculate Next Level Hp and Dmg
		if ((dic["lv"] + 1) <= DataManager.maxUpgradeLevel) {
			if (dic["lv"] > 0 && dic["hp"] != 0) {
				PrefabManager.instance.upgradeNextHp.text = "" + GameManager.CalculateUnitHp(dic["lv"] + 1, dic["hp"]) * 4;
				GameManager.SetLayer(PrefabManager.instance.upgradeNextHp.transform, (int)layerTypes.Gui);
			} else {
				GameManager.SetLayer(PrefabManager.instance.upgradeNextHp.transform, (int)layerTypes.Default);
			}
			if (dic["lv"] > 0 && dic["dmg"] != 0) {
				PrefabManager.instance.upgradeNextDmg.text = "" + GameManager.CalculateUnitDamage(dic["lv"] + 1, dic["dmg"]) * 4;
				GameManager.SetLayer(PrefabManager.instance.upgradeNextDmg.transform, (int)layerTypes.Gui);
			} else {
				GameManager.SetLayer(PrefabManager.instance.upgradeNextDmg.transform, (int)layerTypes.Default);
			}
		} else {
			GameManager.SetLayer(PrefabManager.instance.upgradeNextHp.transform, (int)layerTypes.Default);
			GameManager.SetLayer(PrefabManager.instance.upgradeNextDmg.transform, (int)layerTypes.Default);
		}

		// Fix Upgrade Button
		PrefabManager.instance.upgradeButtonController.upgradeCost = DataManager.GetUpgradeCost(objectKind, objectType, dic["lv"]);
		// The three states are locked (lv 0, unlock button visible), upgradable (active only if
		// the cost is within leafAmount, so an equal amount is enough) and maxed (button off, max
		// marker visible).
		if (dic["lv"] == 0) {
			PrefabManager.instance.upgradeButtonController.ActivateButton();
			PrefabManager.instance.upgradeButtonMax.gameObject.layer = (int)layerTypes.Default;
			PrefabManager.instance.upgradeButtonUnlock.gameObject.layer = (int)layerTypes.Gui;
			PrefabManager.instance.upgradeButtonController.upgradeCost = dic["unlockCost"];
		} else if (dic["lv"] < DataManager.maxUpgradeLevel) {
			if (PrefabManager.instance.upgradeButtonController.upgradeCost > DataManager.leafAmount) {
				PrefabManager.instance.upgradeButtonController.DeActivateButton();
			} else {
				PrefabManager.instance.upgradeButtonController.ActivateButton();
			}
			PrefabManager.instance.upgradeButtonMax.gameObject.layer = (int)layerTypes.Default;
			PrefabManager.instance.upgradeButtonUnlock.gameObject.layer = (int)layerTypes.Default;
		} else {
			PrefabManager.instance.upgradeButtonController.DeActivateButton();
			PrefabManager.instance.upgradeButtonMax.gameObject.layer = (int)layerTypes.Gui;
			PrefabManager.instance.upgradeButtonUnlock.gameObject.layer = (int)layerTypes.Default;
		}

		// Toggle Upgrade Details Level Text
		if (dic["lv"] == 0) {
			// A locked object shows no level number, and its unlock button is deactivated and
			// greyed with the dark greyscale material.
			PrefabManager.instance.upgradeLevelText.text = "Undiscovered";
			PrefabManager.instance.upgradeDetailsLevel.text = "";
			PrefabManager.instance.upgradeUnlockButton.DeActivateButton();
			PrefabManager.instance.upgradeUnlockButton.thisMesh.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.guiMaterialGreyscaleDark;
		} else {
			PrefabManager.instance.upgradeLevelText.text = TextManager.GetText("level");
			PrefabManager.instance.upgradeDetailsLevel.text = "" + dic["lv"];
			PrefabManager.instance.upgradeUnlockButton.ActivateButton();
			PrefabManager.instance.upgradeUnlockButton.thisMesh.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.guiMaterial;
		}

		// Toggle Upgrade Details Upgrade Cost
		PrefabManager.instance.upgradeDetailsUpgradeCost.text = "" + PrefabManager.instance.upgradeButtonController.upgradeCost;

		// Toggle Upgrade Reset Button
		PrefabManager.instance.upgradeResetConfirm.objectKind = (objectKinds)objectKind;
		PrefabManager.instance.upgradeResetConfirm.objectType = (objectTypes)objectType;
		// Shows the count of upgradeReset items clamped to 0–99. For example, 120 shows "x99" and
		// -1 shows "x0".
		PrefabManager.instance.upgradeResetAmount.text = "x" + (Mathf.Clamp(DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, (int)objectTypes.upgradeReset)]["amount"], 0, 99));
		if (PrefabManager.instance.upgradeResetButton != null) {
			if (buttonList.ContainsKey(PrefabManager.instance.upgradeResetButton.transform)) {
				// Resetting is offered only above level 1 and when mapTutorial is not 2. Otherwise
				// the button is off and its count is dimmed to 60% of yellow.
				if (dic["lv"] > 1 && DataManager.mapTutorial != 2) {
					buttonList[PrefabManager.instance.upgradeResetButton.transform].ActivateButton();
					PrefabManager.instance.upgradeResetAmount.GetComponent<Renderer>().material.color = colorYellow;
				} else {
					buttonList[PrefabManager.instance.upgradeResetButton.transform].DeActivateButton();
					PrefabManager.instance.upgradeResetAmount.GetComponent<Renderer>().material.color = colorYellow * 0.6f;
				}
			}
		}
		
		// Toggle Leaves Amount
		UpdateLeafFieldsAmount();

		// Toggle Upgrade Window Portrait
		if (changeAll || (int)PrefabManager.instance.upgradeButtonController.objectType != objectType) {

			// Destroy Current Portrait
			if (upgradeDetailsPortrait != null) {
				// The previous portrait is destroyed before a new one is made, so only one
				// portrait sits in the container.
				Destroy(upgradeDetailsPortrait.gameObject);
			}

			// Create Upgrade Portrait
			upgradeDetailsPortrait = CreateUpgradePortrait(objectKind, objectType, PrefabManager.instance.upgradeDetailsPortraitContainer, dic["lv"]);
			
			// Toggle Upgrade Details Title
			PrefabManager.instance.upgradeDetailsTitle.text = "" + dicText["title"];
			
			// Toggle Upgrade Details Text
			WrapText(PrefabManager.instance.upgradeDetailsText, "" + dicText["text"], textLimit);
			
			// Set Upgrade Button Object
			PrefabManager.instance.upgradeButtonController.objectKind = (objectKinds)objectKind;
			PrefabManager.instance.upgradeButtonController.objectType = (objectTypes)objectType;

			// Toggle Special Texts
			if (objectKind == (int)objectKinds.unit) {
				PrefabManager.instance.upgradeDetailsSpecialTitle.gameObject.SetActive(true);
				PrefabManager.instance.upgradeDetailsSpecialText.gameObject.SetActive(true);
				// The special text is looked up by the unit's position in DataManager.unitOrder,
				// not in unitList.
				WrapText(PrefabManager.instance.upgradeDetailsSpecialText, GameManager.UppercaseFirst(GalleryManager.unitSpecialText[GameManager.IndexOfInt(DataManager.unitOrder, objectType)]["effect"]), textLimit * 0.6f);
			}

			// Show Buy Buttons
			if (objectType != (int)objectTypes.rabbitSKin && PrefabManager.instance.mapShopButton.buttonActive) {
				// At level 0 the buy button is visible but inactive, with its mesh and stars on
				// the Default layer.
				if (dic["lv"] == 0) {
					PrefabManager.instance.sUnitBuyButton.objectType = (objectTypes)objectType;
					PrefabManager.instance.sUnitBuyButton.buttonActive = false;
					PrefabManager.instance.sUnitBuyButton.gameObject.SetActive(true);
					GameManager.SetLayer(PrefabManager.instance.sUnitBuyButton.transform, (int)layerTypes.Gui);
					PrefabManager.instance.sUnitBuyButton.objectKind = (objectKinds)objectKind;
					PrefabManager.instance.sUnitBuyButton.objectType = (objectTypes)objectType;
					PrefabManager.instance.sUnitBuyButton.thisMesh.gameObject.layer = (int)layerTypes.Default;
					foreach (Transform star in PrefabManager.instance.sUnitBuyButton.stars) {
						star.gameObject.layer = (int)layerTypes.Default;
					}
				} else if (objectKind == (int)objectKinds.unit) {
						int sNumber = objectType;
						if (GameManager.IntArrayContains(SManager.sList, sNumber) && GameManager.IntArrayContains(DataManager.unlockList, sNumber)) {
						// If any of the button, its mesh or its first three stars is missing, the
						// buy button is left as it was.
						if (PrefabManager.instance.sUnitBuyButton != null && PrefabManager.instance.sUnitBuyButton.thisMesh != null && PrefabManager.instance.sUnitBuyButton.stars.Length >= 3 && PrefabManager.instance.sUnitBuyButton.stars[0] != null && PrefabManager.instance.sUnitBuyButton.stars[1] != null && PrefabManager.instance.sUnitBuyButton.stars[2] != null) {
							PrefabManager.instance.sUnitBuyButton.objectType = (objectTypes)sNumber;
							PrefabManager.instance.sUnitBuyButton.buttonActive = true;
							PrefabManager.instance.sUnitBuyButton.gameObject.SetActive(true);
							GameManager.SetLayer(PrefabManager.instance.sUnitBuyButton.transform, (int)layerTypes.Gui);
							PrefabManager.instance.sUnitBuyButton.thisMesh2.gameObject.layer = (int)layerTypes.Default;

							// Show Stars
							int unlockNumber = GameManager.IndexOfInt(DataManager.unlockList, sNumber);
							// Stars track the unlock amount. At 1, stars 1 and 2 are hidden and
							// the mesh sits at star 1. At 2, star 2 is hidden and the mesh sits at
							// star 2. At 3, the mesh is hidden and the button is inactive. At 0 or
							// below, all stars are hidden and the mesh sits at star 0.
							if (DataManager.unlockDataList.Length > unlockNumber && DataManager.unlockDataList[unlockNumber] != null) {
								if (DataManager.unlockDataList[unlockNumber]["amount"] > 0) {
									if (DataManager.unlockDataList[unlockNumber]["amount"] == 1) {
										PrefabManager.instance.sUnitBuyButton.stars[1].gameObject.layer = (int)layerTypes.Default;
										PrefabManager.instance.sUnitBuyButton.stars[2].gameObject.layer = (int)layerTypes.Default;
										PrefabManager.instance.sUnitBuyButton.thisMesh.transform.position = PrefabManager.instance.sUnitBuyButton.stars[1].position;
									} else if (DataManager.unlockDataList[unlockNumber]["amount"] == 2) {
										PrefabManager.instance.sUnitBuyButton.stars[2].gameObject.layer = (int)layerTypes.Default;
										PrefabManager.instance.sUnitBuyButton.thisMesh.transform.position = PrefabManager.instance.sUnitBuyButton.stars[2].position;
									} else if (DataManager.unlockDataList[unlockNumber]["amount"] == 3) {
										PrefabManager.instance.sUnitBuyButton.thisMesh.gameObject.layer = (int)layerTypes.Default;
										PrefabManager.instance.sUnitBuyButton.buttonActive = false;
									}
									// Show Hp discount For Zombie
									if (sNumber == (int)objectTypes.zombie) {
										// The zombie's shown hp gains 20% per unlock amount. For
										// example, a calculated hp of 100 with amount 2 gives
										// round(100 × 1.4 × 4) = 560.
										PrefabManager.instance.upgradeDetailsHp.text = "" + Mathf.RoundToInt(GameManager.CalculateUnitHp(dic["lv"], dic["hp"]) * (1 + (DataManager.unlockDataList[unlockNumber]["amount"] * 0.2f)) * 4);
									}
								} else {
									PrefabManager.instance.sUnitBuyButton.stars[0].gameObject.layer = (int)layerTypes.Default;
									PrefabManager.instance.sUnitBuyButton.stars[1].gameObject.layer = (int)layerTypes.Default;
									PrefabManager.instance.sUnitBuyButton.stars[2].gameObject.layer = (int)layerTypes.Default;
									PrefabManager.instance.sUnitBuyButton.thisMesh.gameObject.layer = (int)layerTypes.Gui;
									PrefabManager.instance.sUnitBuyButton.thisMesh.transform.position = PrefabManager.instance.sUnitBuyButton.stars[0].position;
								}
							}
						}
					} else {
						PrefabManager.instance.sUnitBuyButton.gameObject.SetActive(false);
					}
				} else {
					PrefabManager.instance.sUnitBuyButton.gameObject.SetActive(false);
				}
			} else {
				PrefabManager.instance.sUnitBuyButton.gameObject.SetActive(false);
			}

			// Play Unit Sounds
			if (PrefabManager.instance.upgradeWindow.position.y == 0) {
				PlayUnitActionSounds(objectType);
			}
		}
	}

	/// <summary>
	/// Level-ups are paid in leaves and need lv &gt; 0 and a positive upgradeCost. In any other
	/// case the call is handled as an unlock paid in acorns, priced by the object's unlockCost.
	/// </summary>
	internal void Upgrade (int objectKind, int objectType, int upgradeCost = 0) {
		int lv = 0;
		switch (objectKind) {
			case (int)objectKinds.unit:
				lv = DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, objectType)]["lv"];
				break;
			case (int)objectKinds.action:
				lv = DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, objectType)]["lv"];
				break;
			default:
				break;
		}

		// The spent leaves are added to leafAmountSpent; UpdateLeafAmount then works the balance out
		// from the totals, so nothing is subtracted here.
		if (lv > 0 && upgradeCost > 0) {
			// The level is raised before the leaf total and the window refresh, so UpgradeUpdate
			// shows the new level.
			UpgradeObject(objectKind, objectType, lv);
			DataManager.leafAmountSpent += upgradeCost;
			DataManager.instance.UpdateLeafAmount();
			UpgradeUpdate(objectKind, objectType);
		} else {
			int unlockCost = 0;
			switch (objectKind) {
				case (int)objectKinds.unit:
					unlockCost = DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, objectType)]["unlockCost"];
					break;
				case (int)objectKinds.action:
					unlockCost = DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, objectType)]["unlockCost"];
					break;
				default:
					break;
			}

			// An equal acorn amount is enough. If there are too few acorns, the purchase confirm
			// window opens with the unlock cost instead.
			if (DataManager.acornAmount >= unlockCost) {
				UpgradeObject(objectKind, objectType, lv);
				// The cost is added to acornAS and the balance is refreshed through
				// UpdateAcornAmount(true), mirroring the leaf path. The result is saved at once.
				DataManager.acornAS += unlockCost;
				DataManager.instance.UpdateAcornAmount(true);
				DataManager.instance.SaveData();
				// Recolor if unit upgrade menu is open
				if (upgradeWindowOpen) {
					// Recolor Portrait
					if (tempPortrait != null) {
						// The open portrait and this object's select buttons are switched to the
						// normal GUI material, so a newly unlocked object stops looking locked.
						Renderer[] renderers = tempPortrait.GetComponentsInChildren<Renderer>();
						for (int i = 0; i < renderers.Length; i++) {
							UpgradePortraitFromGreyscale(renderers[i]);
						}
					}
					// Recolor BG
					if (PrefabManager.instance.upgradeBG != null) {
						PrefabManager.instance.upgradeBG.sharedMaterial = PrefabManager.instance.guiMaterial;
					}
					// Recolor Buttons
					foreach (KeyValuePair <Transform, ButtonController> button in buttonList) {
						if (button.Value.buttonType == buttonTypes.upgradeSelect && (int)button.Value.objectType == objectType && button.Value.thisMesh != null) {
							button.Value.thisMeshRenderer.sharedMaterial = PrefabManager.instance.guiMaterial;
							button.Value.SetMeshMaterials(true);
						}
					}

					// Upgrade Update
					UpgradeUpdate(objectKind, objectType);
				} else if (galleryWindowOpen) {
					// When the gallery is open instead, GalleryManager handles the unlock display.
					GalleryManager.instance.Unlock();
				}

				// Achievement Check And Track
				AchieveManager.CheckAStatus((int)achievementTypes.fivePercentUnlockAnimal);
				AchieveManager.CheckAStatus((int)achievementTypes.collectAll);
				TrackManager.Track(trackEventNames.aBuy, unlockCost, objectType);

			} else {
				ToggleSConfirmWindow(true, null, objectKind, objectType, unlockCost);
			}
		}
	}

	/// <summary>
	/// Sets the level to lv + 1, clamped to the range 1 to maxUpgradeLevel. For example, lv 0
	/// becomes 1, and a level already at the maximum stays there. Tracking records the level before
	/// the change. Only units animate the portrait, and only while the window is open.
	/// </summary>
	internal void UpgradeObject (int objectKind, int objectType, int lv) {
		switch (objectKind) {
		case (int)objectKinds.unit:
			DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, objectType)]["lv"] = Mathf.Clamp(lv + 1, 1, DataManager.maxUpgradeLevel);

			// Track
			TrackManager.Track(trackEventNames.upgradeUnit, lv, objectType);
			// Animate
			if (instance.upgradeWindowOpen) {
				instance.UpgradeAnimalAnim(objectKind, objectType);
			}
			break;
		case (int)objectKinds.action:
			DataManager .actionDataList[GameManager.IndexOfInt(DataManager.actionList, objectType)]["lv"] = Mathf.Clamp(lv + 1, 1, DataManager.maxUpgradeLevel);
			
			// Track
			TrackManager.Track(trackEventNames.upgradeAction, lv, objectType);
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Refreshes the window after a level change, then restarts the background flash.
	/// </summary>
	internal void UpgradeUpdate (int objectKind, int objectType) {
		// Update Window
		ToggleUpgradeDetails(objectKind, objectType);

		// Toggle Arrows
		ToggleUpgradeArrows();
		
		// Play Sound
		AudioManager.instance.PlayCollection(audioTypes.upgrade);
		
		// Update Colors
		Material darkMaterial = PrefabManager.instance.guiMaterialDark;
		PrefabManager.instance.upgradeBG.sharedMaterial = darkMaterial;
		// Unity's null check on the material. A running UpgradeEffect is stopped and the color
		// reset, so a quick second upgrade restarts the flash cleanly.
		if (darkMaterial) {
			StopCoroutine("UpgradeEffect");
			PrefabManager.instance.upgradeBG.material.color = colorNormal;
		}
		// The coroutine is started by name, because Unity's StopCoroutine(string) stops only
		// coroutines that were started with a string.
		StartCoroutine("UpgradeEffect");

		// Achievement
		AchieveManager.CheckAStatus((int)achievementTypes.upgradeAll);
	}

	/// <summary>
	/// Plays a reaction clip on the portrait and schedules idle after the clip's length. Any
	/// pending idle call is cancelled first so an earlier timer cannot cut the new clip short.
	/// </summary>
	internal void UpgradeAnimalAnim (int objectKind, int objectType) {
		if (tempPortrait != null) {
			Animation animation = tempPortrait.GetComponent<Animation>();
			if (IsInvoking("unitPortraitPlayIdle")) {
				animation.Stop();
				CancelInvoke("unitPortraitPlayIdle");
			}

			if (objectType == (int)objectTypes.zombie) {
				if (animation["damage"]) {
					animation.Play("damage");
					Invoke("unitPortraitPlayIdle", animation["damage"].length);
				}
			} else{
				// Other animals play attack2 half of the time when it exists, and otherwise
				// attack1. A portrait with neither clip stays as it is.
				if (animation["attack2"] && UnityEngine.Random.value > 0.5f) {
					animation.Play("attack2");
					Invoke("unitPortraitPlayIdle", animation["attack2"].length);
				} else if (animation["attack1"]) {
					animation.Play("attack1");
					Invoke("unitPortraitPlayIdle", animation["attack1"].length);
				}
			}
		}
	}

	/// <summary>
	/// Flashes the upgrade background. Alpha drops at 14 per second, reaching zero in about 0.07 s,
	/// pauses 0.1 s, then climbs back at 2 per second, taking about 0.5 s. Setting material.color
	/// works on the renderer's own material instance.
	/// </summary>
	public IEnumerator UpgradeEffect () {
		if (PrefabManager.instance.upgradeBG != null) {
			// Toggle to Darker Greyscale
			PrefabManager.instance.upgradeBG.sharedMaterial = PrefabManager.instance.guiMaterialDark;
			float alphaValue = 1f;
			// Fade Fast
			while (alphaValue > 0) {
				alphaValue -= 14 * Time.deltaTime;
				PrefabManager.instance.upgradeBG.material.color = new Color(0.5f, 0.5f, 0.5f, alphaValue);
				yield return null;
			}
			yield return new WaitForSeconds(0.1f);
			// Fade Slow
			while (alphaValue < 1) {
				alphaValue += 2 * Time.deltaTime;
				PrefabManager.instance.upgradeBG.material.color = new Color(0.5f, 0.5f, 0.5f, alphaValue);
				yield return null;
			}
			// Back to Normal
			PrefabManager.instance.upgradeBG.material.color = colorNormal;
			PrefabManager.instance.upgradeBG.sharedMaterial = PrefabManager.instance.guiMaterial;
		}
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it breaks the portrait's return to idle. It
	/// cross-fades to idle over 0.2 s if the clip exists.
	/// </summary>
	public void unitPortraitPlayIdle () {
		if (tempPortrait.GetComponent<Animation>()["idle"]) {
			tempPortrait.GetComponent<Animation>().CrossFade("idle", 0.2f);
		}
	}

	private void CreateUpgradeArrow (ButtonController controller) {
		// Places the arrow 0.5 left, 0.25 down and 0.01 along z from the button. Parenting it to
		// the button makes it move with the button.
		Transform arrowTransform = (Transform) Instantiate(PrefabManager.instance.upgradeArrow, new Vector3(controller.thisTransform.position.x - 0.5f, controller.thisTransform.position.y - 0.25f, controller.thisTransform.position.z - 0.01f), Quaternion.identity);
		arrowTransform.gameObject.layer = (int)layerTypes.Gui;
		arrowTransform.parent = controller.thisTransform;
		controller.upgradeArrow = arrowTransform;
		controller.upgradeArrowRenderer = arrowTransform.GetComponent<Renderer>();
		// The button keeps references to the arrow and its renderer, and ToggleUpgradeArrow then
		// sets its starting state.
		controller.ToggleUpgradeArrow();
	}

}
