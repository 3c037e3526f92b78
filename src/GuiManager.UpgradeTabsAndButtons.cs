/*
 * Runs the upgrade screen and builds the buttons the GUI uses. Tab toggling decides which upgrade
 * list and default detail are shown, and the reset popup spends one reset to return an object to
 * level 1 and refund its leaves. Portraits are instantiated from prefab mesh children and greyed
 * or recoloured by scene and level, and select buttons are laid out in rows. Every button is
 * reached through the shared buttonList dictionary keyed by transform, and
 * upgradeSelectButtonList, buttonLayer, backButtonProcedure and the tempPortrait fields are shared
 * state these methods read and overwrite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GuiManager : MonoBehaviour {
	#region UPGRADES
	/// <summary>
	/// Swaps the layers of the front and behind tab objects so the chosen tab sits on the active
	/// button layer. The other tab goes to the inactive layer, the two controllers found through
	/// the tabs' parents are toggled, and a default detail opens: the player for units and the
	/// coconut catapult for actions. Any other kind leaves everything unchanged.
	/// </summary>
	internal void ToggleUpgradeTabs(int kind) {
		switch (kind) {
			case (int)objectKinds.unit:
				PrefabManager.instance.upgradeTabUnitsBehind.gameObject.layer = GameManager.layerButtonsNonActive;
				PrefabManager.instance.upgradeTabUnits.gameObject.layer = GameManager.layerButtons;
				PrefabManager.instance.upgradeTabActions.gameObject.layer = GameManager.layerButtonsNonActive;
				PrefabManager.instance.upgradeTabActionsBehind.gameObject.layer = GameManager.layerButtons;
				
				// Tab controllers are keyed by the tab's parent transform, and a missing key just
				// skips the visual toggle.
				if(buttonList.ContainsKey(PrefabManager.instance.upgradeTabActions.parent))
					buttonList[PrefabManager.instance.upgradeTabActions.parent].upgradeTabDeActive();
				
				if(buttonList.ContainsKey(PrefabManager.instance.upgradeTabUnits.parent))
					buttonList[PrefabManager.instance.upgradeTabUnits.parent].upgradeTabActive();
				
				ToggleUpgradeDetails(kind, (int)objectTypes.player);
				
				break;
			case (int)objectKinds.action:
				PrefabManager.instance.upgradeTabUnitsBehind.gameObject.layer = GameManager.layerButtons;
				PrefabManager.instance.upgradeTabUnits.gameObject.layer = GameManager.layerButtonsNonActive;
				PrefabManager.instance.upgradeTabActions.gameObject.layer = GameManager.layerButtons;
				PrefabManager.instance.upgradeTabActionsBehind.gameObject.layer = GameManager.layerButtonsNonActive;
				
				if(buttonList.ContainsKey(PrefabManager.instance.upgradeTabUnits.parent))
					buttonList[PrefabManager.instance.upgradeTabUnits.parent].upgradeTabDeActive();
				
				if(buttonList.ContainsKey(PrefabManager.instance.upgradeTabActions.parent))
					buttonList[PrefabManager.instance.upgradeTabActions.parent].upgradeTabActive();
				
				ToggleUpgradeDetails(kind, (int)objectTypes.placeCoconutCatapult);
				
				break;
		}
	}
	
	/// <summary>
	/// Opens or closes the reset popup, and calls must alternate show/hide because the cancel
	/// button is moved relative to its current position. While it is shown, buttonLayer is the
	/// popup layer and the back button closes the popup. Once hidden, the back button reopens the
	/// upgrade window and buttonLayer returns to layerButtons.
	/// </summary>
	internal void UpgradeResetConfirm(bool show) {
		if(show) {
			buttonLayer = GameManager.layerPopup;
			
			// The reset count is read from the unlock entry for upgradeReset. A count of 0 or
			// below shows the buy variant instead of confirm.
			if(DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, (int)objectTypes.upgradeReset)]["amount"] > 0) {
				PrefabManager.instance.upgradeResetText.text = TextManager.GetText("reset upgrades question");
			}
			else {
				PrefabManager.instance.upgradeResetText.text = TextManager.GetText("not enough resets");
				// Shifts cancel 0.34 left to make room for the buy button, and the hide branch
				// adds the same 0.34 back.
				PrefabManager.instance.upgradeResetCancel.transform.localPosition = new Vector3(PrefabManager.instance.upgradeResetCancel.transform.localPosition.x - 0.34f, PrefabManager.instance.upgradeResetCancel.transform.localPosition.y, PrefabManager.instance.upgradeResetCancel.transform.localPosition.z);
				PrefabManager.instance.upgradeResetBuy.gameObject.SetActive(true);
				PrefabManager.instance.upgradeResetConfirm.gameObject.SetActive(false);
			}
			
			GameManager.SetLayer(PrefabManager.instance.upgradeResetText.transform.parent, GameManager.layerPopup);
			
			// Installed last, so a back press while the popup is up only closes the popup.
			backButtonProcedure = delegate {
				UpgradeResetConfirm(false);
			};
		}
		else {
			backButtonProcedure = delegate {
				StartCoroutine(ToggleWindow(PrefabManager.instance.upgradeWindow, true, true));
			};
			
			GameManager.SetLayer(PrefabManager.instance.upgradeResetText.transform.parent, GameManager.layerButtonsNonActive);
			
			// Undoes the layout only when the buy variant was shown, so closing the confirm
			// variant leaves cancel's position alone.
			if(PrefabManager.instance.upgradeResetBuy.gameObject.activeSelf) {
				PrefabManager.instance.upgradeResetCancel.transform.localPosition = new Vector3(PrefabManager.instance.upgradeResetCancel.transform.localPosition.x + 0.34f, PrefabManager.instance.upgradeResetCancel.transform.localPosition.y, PrefabManager.instance.upgradeResetCancel.transform.localPosition.z);
				PrefabManager.instance.upgradeResetBuy.gameObject.SetActive(false);
				PrefabManager.instance.upgradeResetConfirm.gameObject.SetActive(true);
			}
			
			buttonLayer = GameManager.layerButtons;
		}
	}
	
	/// <summary>
	/// Does nothing when no resets remain. Otherwise it saves the current level, sets it to 1,
	/// refunds the cost of every level bought above 1, consumes one reset, and refreshes the
	/// details, arrows and achievement check.
	/// </summary>
	internal void UpgradeReset(int objectKind, int objectType) {
		if(DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, (int)objectTypes.upgradeReset)]["amount"] > 0) {
			int level = 0;
			int refund = 0;

			if(objectKind == (int)objectKinds.unit) {
				// The level is read before it is overwritten so the refund and the tracking event
				// both use the old level.
				level = DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, objectType)]["lv"];
				DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, objectType)]["lv"] = 1;
				TrackManager.Track(trackEventNames.upgradeResetUnit, level, objectType);
			}
			else {
				level = DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, objectType)]["lv"];
				DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, objectType)]["lv"] = 1;
				TrackManager.Track(trackEventNames.upgradeResetAction, level, objectType);
			}

			// Sums the costs of levels 1 to level-1. For level 4, refund =
			// cost(1)+cost(2)+cost(3). At level 1 or 0 the loop never runs and refund is 0, but a
			// reset is still consumed.
			for(int i = 1; i < level; i++) {
				refund += DataManager.GetUpgradeCost(objectKind, objectType, i);
			}

			// The clamp keeps leafAmountSpent between 0 and its own value, so a refund larger than
			// the amount spent gives 0, not a negative number.
			DataManager.leafAmountSpent = Mathf.Clamp(DataManager.leafAmountSpent - refund, 0, DataManager.leafAmountSpent);
			DataManager.instance.UpdateLeafAmount();
			
			// Decrements the reset count by one with a floor of 0, using the same clamp pattern as
			// above.
			DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, (int)objectTypes.upgradeReset)]["amount"] = Mathf.Clamp(DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, (int)objectTypes.upgradeReset)]["amount"] - 1, 0, DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, (int)objectTypes.upgradeReset)]["amount"]);
			
			// The refresh uses the kind and type held by upgradeButtonController, not this
			// method's parameters.
			ToggleUpgradeDetails((int)PrefabManager.instance.upgradeButtonController.objectKind, (int)PrefabManager.instance.upgradeButtonController.objectType, false);
			
			ToggleUpgradeArrows();
			
			AudioManager.instance.PlayCollection(audioTypes.confirmDing);
			
			AchieveManager.CheckAStatus((int)achievementTypes.upgradeAll);
		}
	}
	
	/// <summary>
	/// Hides the upgrade tooltip by moving it to the inactive layer, but only once, since it
	/// returns if the tooltip is already there. At that moment it may spawn the path tooltip.
	/// </summary>
	internal void UpgradeTooltip() {
		if(tooltipUpgrade != null && tooltipUpgrade.gameObject.layer != GameManager.layerButtonsNonActive) {
			GameManager.SetLayer(tooltipUpgrade, GameManager.layerButtonsNonActive);
			// The path tooltip is created only if none exists yet, the fire pit pool task and
			// anthill task are still locked, and the tiki and triangle task unlocks are not
			// locked.
			if(tooltipPath == null && DataManager.levelDataList[(int)eventTypes.firePitPoolTask]["status"] == (int)statusTypes.locked && DataManager.levelDataList[(int)eventTypes.anthillTask]["status"] == (int)statusTypes.locked && DataManager.levelDataList[(int)eventTypes.tikiUnlock]["status"] != (int)statusTypes.locked && DataManager.levelDataList[(int)eventTypes.triangleTaskUnlock]["status"] != (int)statusTypes.locked) {
				// Placed at a fixed offset from the map and parented to it, so it moves with the
				// map.
				tooltipPath = (Transform) Instantiate(PrefabManager.instance.tooltipPath, new Vector3(PrefabManager.instance.map.position.x - 4.65f, PrefabManager.instance.map.position.y - 2.25f, PrefabManager.instance.map.position.z - 0.2f), Quaternion.identity);
				tooltipPath.parent = PrefabManager.instance.map;
				
				// Only non-English languages replace the bubble text. If the child path or
				// TextMesh is missing, the tooltip keeps its prefab text.
				if(DataManager.language != languages.en) {
					Transform fontMeshTransform = tooltipPath.Find("UIToolTipBubble2Mesh/fontTitle");
					if (fontMeshTransform != null) {
						TextMesh tooltipTextMesh = fontMeshTransform.GetComponent<TextMesh>();
						if(tooltipTextMesh != null) {
							tooltipTextMesh.text = TextManager.GetText("choose path");
							
							if(DataManager.language == languages.cn)
								tooltipTextMesh.characterSize = 0.15f;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Waits for the ToggleWindow coroutine to finish before doing anything else. It then tears
	/// down the gallery state if the window was the gallery, and finally opens the S window with
	/// cat and type.
	/// </summary>
	internal IEnumerator WindowToSWindow(Transform window, Scat cat = Scat.i, int type = -1) {
		yield return StartCoroutine(ToggleWindow(window, true, false));
		
		if(window == GalleryManager.instance.transform)
		{
			// Stops the drag coroutine by its string name and clears the dragged transform so no
			// drag survives leaving the gallery.
			GuiManager.instance.StopCoroutine("DragS");
			GuiManager.instance.dragTransform = null;
			
			GalleryManager.instance.galleryCamera.gameObject.SetActive(false);
			GuiManager.instance.galleryWindowOpen = false;

			TrackManager.Track(trackEventNames.pageExit, (int)trackPages.gallery);
		}
		
		ToggleSWindow(cat, type, false, true);
	}
	
	/// <summary>
	/// Plays the start sounds for a unit or action at the audio listener's position. The coconut
	/// catapult plays throw/punch pairs at 0, 0.3, 0.55 and 0.85 seconds, and the mega catapult
	/// plays delayed throw, punch and pelican sounds. Any other type plays the sound named after
	/// the enum value plus "Start".
	/// </summary>
	private void PlayUnitActionSounds(int objectType) {
		if(objectType == (int)objectTypes.placeApeStick || objectType == (int)objectTypes.placeApeCoconut) {
			AudioManager.instance.PlayCollection(audioTypes.unitPickup, CameraController.instance.audioListener.transform.position, true);
			AudioManager.instance.PlayCollectionDelayed(audioTypes.apeGrunt, CameraController.instance.audioListener.transform.position, 0.15f);
		}
		else if(objectType == (int)objectTypes.instantBanana) {
			AudioManager.instance.PlayCollection(audioTypes.instantBanana, CameraController.instance.audioListener.transform.position, true);
		}
		else if(objectType == (int)objectTypes.placeCoconutCatapult) {
			AudioManager.instance.PlayCollection(audioTypes.throwCoconut, CameraController.instance.audioListener.transform.position, true);
			AudioManager.instance.PlayCollectionDelayed(audioTypes.punchLight, CameraController.instance.audioListener.transform.position, 0.3f);
			AudioManager.instance.PlayCollectionDelayed(audioTypes.throwCoconut, CameraController.instance.audioListener.transform.position, 0.55f);
			AudioManager.instance.PlayCollectionDelayed(audioTypes.punchLight, CameraController.instance.audioListener.transform.position, 0.85f);
		}
		else if(objectType == (int)objectTypes.placeMegaCatapult) {
			AudioManager.instance.PlayCollectionDelayed(audioTypes.throwCoconut, CameraController.instance.audioListener.transform.position, 0.4f);
			AudioManager.instance.PlayCollectionDelayed(audioTypes.punchLight, CameraController.instance.audioListener.transform.position, 0.7f);
			AudioManager.instance.PlayCollectionDelayed(audioTypes.pelican, CameraController.instance.audioListener.transform.position, 1.5f);
		}
		else {
			AudioManager.instance.PlayfromString(((objectTypes)objectType).ToString() + "Start", CameraController.instance.audioListener.transform.position);
		}
	}

	/// <summary>
	/// Instantiates the mesh child shown as the upgrade portrait and parents it under
	/// parentTransform. It starts the idle or demo animation, applies a per-type local offset,
	/// greys it out on the map menu when lv is 0, hides the locked or unlocked mesh variant, then
	/// scales it by 1.2 and puts it on the button layer. The result is stored in tempPortrait as
	/// well as returned.
	/// </summary>
	private Transform CreateUpgradePortrait(int objectKind, int objectType, Transform parentTransform, int lv = 0) {
		if(objectKind == (int)objectKinds.window) {
				if(objectType == (int)windowTypes.upgradeConfirm || objectType == (int)windowTypes.popupConfirm)
					tempPortrait = (Transform) Instantiate(PrefabManager.instance.unitSlotMesh, parentTransform.position, Quaternion.identity);
				else if(objectType == (int)windowTypes.endlessQuestion)
					tempPortrait = (Transform) Instantiate(PrefabManager.instance.endlessButtonMesh, parentTransform.position, Quaternion.identity);
		}
		else if(objectType == (int)objectTypes.placeCoconutCatapult) {
			// The catapult portrait uses its CoconutMesh child. AlwaysAnimate keeps its animation
			// running even when the renderer is not seen by a camera.
			tempPortrait = (Transform) Instantiate(PrefabManager.instance.prefabTable[objectType].Find("CoconutMesh"), parentTransform.position, Quaternion.identity);
			tempPortrait.GetComponent<Animation>().cullingType = AnimationCullingType.AlwaysAnimate;
		}
		else {
			// Other types look up the child named by UppercaseFirst of the enum name followed by
			// "Mesh".
			tempPortrait = (Transform) Instantiate(PrefabManager.instance.prefabTable[objectType].Find(GameManager.UppercaseFirst((objectTypes)objectType + "Mesh")), parentTransform.position, Quaternion.identity);
		}
		
		tempPortrait.parent = parentTransform;
		tempPortraitAnim = tempPortrait.GetComponent<Animation>();
		
		switch (objectKind) {
			case (int)objectKinds.unit:
				// Damage effects are turned off so the portrait shows the unit undamaged.
				if(tempPortrait.Find("DmgEffects") != null)
					tempPortrait.Find("DmgEffects").gameObject.SetActive(false);

				tempPortraitAnim["idle"].speed = 1.3f;
				tempPortraitAnim.Play("idle");

				switch(objectType) {
					case (int)objectTypes.player:
						tempPortrait.localPosition = new Vector2(-0.33f, -0.7f);
				
						// Both big player variants are hidden. Then either the plain or the capped
						// mesh is hidden, depending on whether the playerCap unlock amount is
						// above 0, so only one small player mesh stays visible.
						tempPortrait.Find("PlayerBig").gameObject.SetActive(false);
						tempPortrait.Find("PlayerBigCap").gameObject.SetActive(false);
				
						if(DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, (int)objectTypes.playerCap)]["amount"] > 0) {
							tempPortrait.Find("Player").gameObject.SetActive(false);
						}
						else {
							tempPortrait.Find("PlayerCap").gameObject.SetActive(false);
						}
										
						// Adds a squashed shadow under the player portrait, parented so it moves
						// and scales with it.
						Transform shadowTransform2 = (Transform) Instantiate(PrefabManager.instance.smallShadow, new Vector3(tempPortrait.position.x + 0.1f, tempPortrait.position.y - 0.6f, tempPortrait.position.z + 1f), Quaternion.identity);
						shadowTransform2.localScale = new Vector3(1.7f, 0.65f, 1f);
						shadowTransform2.parent = tempPortrait;
						break;
					case (int)objectTypes.ape:
						tempPortrait.localPosition = new Vector2(-0.33f, -0.57f);
						break;
					case (int)objectTypes.frog:
						tempPortrait.localPosition = new Vector2(-0.24f, -0.33f);
						break;
					case (int)objectTypes.placeRang:
						tempPortrait.localPosition = new Vector2(-0.29f, -0.6f);
						break;
					case (int)objectTypes.ant:
						tempPortrait.localPosition = new Vector2(-0.25f, -0.62f);
						break;
					case (int)objectTypes.bee:
						tempPortrait.localPosition = new Vector2(0.42f, -0.93f);
						break;
					case (int)objectTypes.penguin:
						tempPortrait.localPosition = new Vector2(-0.25f, -0.52f);
						break;
					case (int)objectTypes.flamingo:
						tempPortrait.localPosition = new Vector2(-0.17f, -0.33f);
						break;
					case (int)objectTypes.kiwi:
						tempPortrait.localPosition = new Vector2(-0.27f, -0.48f);
						break;
					case (int)objectTypes.macaw:
						tempPortrait.localPosition = new Vector2(-0.48f, -0.42f);
						break;
					case (int)objectTypes.crocodile:
						tempPortrait.localPosition = new Vector2(-0.93f, -0.23f);
						break;
				}
				break;
			case (int)objectKinds.action:
				// Only actions whose animation has a "demo" clip are animated. Others stay static.
				if(tempPortraitAnim != null && tempPortraitAnim["demo"] != null) {
					tempPortraitAnim.cullingType = AnimationCullingType.AlwaysAnimate;
					tempPortraitAnim.Play("demo");
				}

				switch(objectType) {
					case (int)objectTypes.placeApeStick:
						tempPortrait.localPosition = new Vector3(0.22f, -0.57f, 1f);
						// The ape actions show a second mesh, the ape holding the item, placed
						// left of and in front of the action mesh. It is stored in tempPortrait2
						// and used by the unlock-variant step below.
						tempPortrait2 = (Transform) Instantiate(PrefabManager.instance.prefabTable[(int)objectTypes.apeStick].Find(GameManager.UppercaseFirst(objectTypes.apeStick + "Mesh")), new Vector3(tempPortrait.position.x - 1.12f, tempPortrait.position.y - 0.05f, tempPortrait.position.z - 1f), Quaternion.identity);
						tempPortrait2.parent = tempPortrait;
						tempPortrait2.GetComponent<Animation>()["idle"].speed = 1.3f;
						tempPortrait2.GetComponent<Animation>().Play("idle");
						break;
					case (int)objectTypes.placeApeCoconut:
						tempPortrait.localPosition = new Vector3(0.65f, -0.67f, 1f);
						tempPortrait2 = (Transform) Instantiate(PrefabManager.instance.prefabTable[(int)objectTypes.apeCoconut].Find(GameManager.UppercaseFirst(objectTypes.apeCoconut + "Mesh")), new Vector3(tempPortrait.position.x - 1.46f, tempPortrait.position.y + 0.04f, tempPortrait.position.z - 1f), Quaternion.identity);
						tempPortrait2.parent = tempPortrait;
						tempPortrait2.GetComponent<Animation>()["idle"].speed = 1.3f;
						tempPortrait2.GetComponent<Animation>().Play("idle");
						break;
					case (int)objectTypes.rateUs:
						tempPortrait.localPosition = new Vector3(0f, -0.75f, 0f);
						break;
					case (int)objectTypes.shareScreen:
						tempPortrait.localPosition = new Vector3(0f, -0.76f, 0f);
						break;
					default:
						tempPortrait.localPosition = new Vector3(0.04f, -1f, 1f);
						break;
				}
				break;
			case (int)objectKinds.window:
					if(objectType == (int)windowTypes.endlessQuestion) {
						tempPortrait.localPosition = new Vector3(0.54f, -0.2f, 0f);
					} else {
						tempPortrait.localPosition = new Vector3(0f, -0.15f, 0f);
					}
				break;
		}
		
		// On the map menu a level of 0 greys every renderer and the background. Any other case
		// restores the normal background material but does not recolour the portrait.
		if(GameManager.instance.gameScene == gameScenes.mapMenu && lv == 0) {
			if(tempPortrait != null) {
				Renderer[] renderers = tempPortrait.GetComponentsInChildren<Renderer>();
				for(int i = 0; i < renderers.Length; i++) {
					UpgradePortraitToGreyscale(renderers[i]);
				}
			}
						
			if(PrefabManager.instance.upgradeBG != null)
				PrefabManager.instance.upgradeBG.sharedMaterial = PrefabManager.instance.guiMaterialGreyscale;
		}
		else {
			if(PrefabManager.instance.upgradeBG != null)
				PrefabManager.instance.upgradeBG.sharedMaterial = PrefabManager.instance.guiMaterial;
		}
		
		// Picks which mesh variant is visible for units and the two ape actions. The ape actions
		// check the ape unlock against the ape mesh inside tempPortrait2. On the map menu the
		// player is checked against playerCap instead of itself.
		if(objectKind == (int)objectKinds.unit || objectType == (int)objectTypes.placeApeCoconut || objectType == (int)objectTypes.placeApeStick) {
			int unlockType = objectType;
			int meshType = objectType;
			tempPortrait3 = tempPortrait;

			if(objectType == (int)objectTypes.placeApeCoconut) {
				unlockType = (int)objectTypes.ape;
				meshType = (int)objectTypes.apeCoconut;
				tempPortrait3 = tempPortrait2;
			} else if(objectType == (int)objectTypes.placeApeStick) {
				unlockType = (int)objectTypes.ape;
				meshType = (int)objectTypes.apeStick;
				tempPortrait3 = tempPortrait2;
			}

			if(GameManager.instance.gameScene == gameScenes.mapMenu) {
				if(objectType == (int)objectTypes.player)
					unlockType = (int)objectTypes.playerCap;

				// Types not in the unlock list keep both variants. With an amount above 0 the
				// base-named child is hidden, otherwise the child named with the "Unlock" suffix
				// is hidden.
				if(GameManager.IntArrayContains(DataManager.unlockList, unlockType)) {
					if(DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, unlockType)]["amount"] > 0) {
						if(tempPortrait3.Find(GameManager.UppercaseFirst(((objectTypes)meshType).ToString())) != null)
							tempPortrait3.Find(GameManager.UppercaseFirst(((objectTypes)meshType).ToString())).gameObject.SetActive(false);
					}
					else {
						if(tempPortrait3.Find(GameManager.UppercaseFirst(((objectTypes)meshType).ToString()) + "Unlock") != null)
							tempPortrait3.Find(GameManager.UppercaseFirst(((objectTypes)meshType).ToString()) + "Unlock").gameObject.SetActive(false);
					}
				}
			}
			else if(GameManager.instance.gameScene == gameScenes.unlockMenu) {
				// The unlock menu always hides the "Unlock" child, whatever the unlock amount.
				if(tempPortrait3.Find(GameManager.UppercaseFirst(((objectTypes)meshType).ToString()) + "Unlock") != null)
					tempPortrait3.Find(GameManager.UppercaseFirst(((objectTypes)meshType).ToString()) + "Unlock").gameObject.SetActive(false);
			}
		}
		
		// Scaling is applied after positioning and relative to the prefab's scale, so it
		// multiplies and does not reset the size.
		tempPortrait.localScale = tempPortrait.localScale * 1.2f;
		GameManager.SetLayer(tempPortrait, GameManager.layerButtons);
		
		return tempPortrait;
	}

	/// <summary>
	/// The unit material maps to its greyscale twin, and any other material becomes the main
	/// sprites greyscale material.
	/// </summary>
	private void UpgradePortraitToGreyscale(Renderer rend) {
		if(rend.sharedMaterial == PrefabManager.instance.unitMaterial) 
			rend.sharedMaterial = PrefabManager.instance.unitsMaterialGreyscale;
		else
			rend.sharedMaterial = PrefabManager.instance.mainSpritesGreyscale;
	}

	/// <summary>
	/// Reverses the greyscale swap. Any material other than the unit greyscale one becomes
	/// mainSpritesMaterial.
	/// </summary>
	private void UpgradePortraitFromGreyscale(Renderer rend) {
		if(rend.sharedMaterial == PrefabManager.instance.unitsMaterialGreyscale) 
			rend.sharedMaterial = PrefabManager.instance.unitMaterial;
		else
			rend.sharedMaterial = PrefabManager.instance.mainSpritesMaterial;
	}

	/// <summary>
	/// Builds a parent object at a fixed offset from the upgrade window and fills it with one
	/// select button per entry in the unit or action order. Each button is created with that
	/// object's current level. Buttons are added to upgradeSelectButtonList without clearing it
	/// first, and other kinds return an empty parent.
	/// </summary>
	private Transform CreateUpgradeSelectButtons(objectKinds objectKind) {
		Transform upgradeSelectBase = new GameObject("SelectButtons").transform;
		upgradeSelectBase.position = new Vector2(PrefabManager.instance.upgradeWindow.position.x - 6.54f, PrefabManager.instance.upgradeWindow.position.y + 1.81f);
		
		int maxButtons = 0;

		switch(objectKind) {
			case objectKinds.unit:
			maxButtons = DataManager.unitOrder.Length;
			break;
			case objectKinds.action:
			maxButtons = DataManager.actionOrder.Length;
			break;
		}
		
		if(maxButtons > 0) {
			float buttonMarginX = 0f;
			float buttonMarginY = 0f;

			for(int i = 0; i < maxButtons; i++) {
				upgradeSelectButton = null;
				
				// Half the empty-button width is added so each button's left edge, not its centre,
				// lines up with the column offset.
				Vector3 pos = new Vector3(upgradeSelectBase.position.x + (buttonMarginX + PrefabManager.instance.unitButtonEmpty.localScale.x / 2f), upgradeSelectBase.position.y + buttonMarginY, 0f);
				
				switch(objectKind) {
					case objectKinds.unit:
						upgradeSelectButton = CreateUnitButton(DataManager.unitOrder[i], buttonTypes.upgradeSelect, pos, DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, DataManager.unitOrder[i])]["lv"]);
						break;
					case objectKinds.action:
						upgradeSelectButton = CreateActionButton(DataManager.actionOrder[i], buttonTypes.upgradeSelect, pos, DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, DataManager.actionOrder[i])]["lv"]);
						break;
				}

				if(upgradeSelectButton != null) {
					upgradeSelectButton.parent = upgradeSelectBase;
					upgradeSelectButton.gameObject.layer = GameManager.layerButtons;
					
					if(buttonList.ContainsKey(upgradeSelectButton))
						buttonList[upgradeSelectButton].SetObjectKind(objectKind);
					
					// The first button is tagged and deactivated, marking it as the current
					// selection.
					if(i == 0) {
						upgradeSelectButton.gameObject.tag = "firstButton";
						
						if(buttonList.ContainsKey(upgradeSelectButton)) 
							buttonList[upgradeSelectButton].DeActivateButton();
					}
					
					upgradeSelectButtonList.Add(upgradeSelectButton);
				}
				
				// Rows wrap once the x offset passes 5. With a margin of 1.2, x runs 0, 1.2, 2.4,
				// 3.6, 4.8 and then 6.0 resets to 0, so five buttons fit per row before y steps
				// down by selectButtonMarginY.
				buttonMarginX += selectButtonMarginX;

				if(buttonMarginX > 5f) {
					buttonMarginX = 0f;
					buttonMarginY -= selectButtonMarginY;
				}
			}
		}
		
		return upgradeSelectBase;
	}
	
	/// <summary>
	/// Refreshes the arrow on every select button currently listed, skipping any without a
	/// registered controller.
	/// </summary>
	internal void ToggleUpgradeArrows() {
		for(int i = 0; i < upgradeSelectButtonList.Count; i++) {
			if(buttonList.ContainsKey(upgradeSelectButtonList[i]))
				buttonList[upgradeSelectButtonList[i]].ToggleUpgradeArrow();
		}
	}
	
	/// <summary>
	/// Flips buttonLayer between layerButtons and 26. Any other current value, such as the popup
	/// layer, becomes layerButtons.
	/// </summary>
	private void ToggleButtonLayer() {
		if(buttonLayer == GameManager.layerButtons) {
			// 26 is the alternate input layer.
			buttonLayer = 26;
		} else {
			buttonLayer = GameManager.layerButtons;
		}
	}
	#endregion
	
	#region BUTTONS
	/// <summary>
	/// Instantiates a labelled button at pos relative to the parent's world position and attaches a
	/// BoxCollider, a kinematic Rigidbody and a ButtonController. selectBack always uses the back
	/// button prefab. Other types use the large prefab when the text is longer than 5 characters,
	/// so a 6-character label gets the large one.
	/// </summary>
	internal Transform CreateGuiButton(buttonTypes buttonType, string buttonText, Vector3 pos, Transform parent) {
		Transform newButtonTransform;
		if(buttonType == buttonTypes.selectBack) {
			newButtonTransform = PrefabManager.instance.backButton;
		} else {
			if (buttonText.Length > 5) {
				newButtonTransform = PrefabManager.instance.defaultButtonLarge;
			} else {
				newButtonTransform = PrefabManager.instance.defaultButton;
			}
		}
		
		Transform tempButton = (Transform) Instantiate(newButtonTransform, new Vector3(parent.position.x + pos.x, parent.position.y + pos.y, parent.position.z + pos.z), Quaternion.identity);
		tempButton.gameObject.layer = GameManager.layerButtons;
		tempButton.parent = parent;
		// The collider and kinematic rigidbody make the button detectable by physics without being
		// moved by it.
		tempButton.gameObject.AddComponent<BoxCollider>();
		Rigidbody rb = tempButton.gameObject.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		ButtonController newButton = tempButton.gameObject.AddComponent<ButtonController>();
		newButton.thisMesh = tempButton.GetComponent<MeshFilter>();
		newButton.buttonType = buttonType;
		
		// An empty label adds no text mesh, leaving the controller's text fields unset.
		if(buttonText.Length > 0) {
			Transform tempMesh = (Transform) Instantiate(PrefabManager.instance.fontTitle.transform, tempButton.position, Quaternion.identity);
			tempMesh.parent = tempButton;
			TextMesh textMesh = tempMesh.GetComponent<TextMesh>();
			textMesh.text = "" + buttonText;
			newButton.textMesh = textMesh;
			newButton.textMeshRenderer = textMesh.GetComponent<Renderer>();
			
			// Chinese labels longer than 3 characters get a smaller character size. A 4-character
			// label is reduced, while a 3-character one keeps the prefab size.
			if(DataManager.language == languages.cn && buttonText.Length > 3) {
				textMesh.characterSize = 0.12f;
			}
		}
		
		return tempButton;
	}

	/// <summary>
	/// Same setup as CreateGuiButton but from any prefab, placed at a world position, parented to
	/// this GUI's transform and with no label.
	/// </summary>
	private Transform CreateCustomButton(buttonTypes buttonType, Transform buttonPrefab, Vector3 pos) {
		Transform tempButton = (Transform) Instantiate(buttonPrefab, pos, Quaternion.identity);
		tempButton.gameObject.layer = GameManager.layerButtons;
		tempButton.parent = thisTransform;
		tempButton.gameObject.AddComponent<BoxCollider>();
		Rigidbody rb = tempButton.gameObject.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		ButtonController newButton = tempButton.gameObject.AddComponent<ButtonController>();
		newButton.thisMesh = tempButton.GetComponent<MeshFilter>();
		newButton.buttonType = buttonType;
		
		return tempButton;
	}
	
	/// <summary>
	/// The same unlabelled setup as CreateCustomButton, always using the check button prefab.
	/// </summary>
	private Transform CreateCheckButton(buttonTypes buttonType, Vector3 pos) {
		Transform tempButton = (Transform) Instantiate(PrefabManager.instance.checkButton, pos, Quaternion.identity);
		tempButton.gameObject.layer = GameManager.layerButtons;
		tempButton.parent = thisTransform;
		tempButton.gameObject.AddComponent<BoxCollider>();
		Rigidbody rb = tempButton.gameObject.AddComponent<Rigidbody>();
		rb.isKinematic = true;
		ButtonController newButton = tempButton.gameObject.AddComponent<ButtonController>();
		newButton.thisMesh = tempButton.GetComponent<MeshFilter>();
		newButton.buttonType = buttonType;
		
		return tempButton;
	}
	#endregion
}
