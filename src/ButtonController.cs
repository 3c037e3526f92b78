using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A GUI button. It registers itself in GuiManager.buttonList, where the touch code
/// (GuiManager.DetectTouch / DetectTouchLevel) finds it by the hit collider's transform and calls
/// OnPress, UnPress and OnRelease(true).
/// A release runs onReleaseProcedure. That procedure starts as the button's own work
/// (DefaultRelease): by buttonType for the buttons the code builds, else the handler named by the
/// scene field that holds the button. The game's own code adds to it (+=) or replaces it (=).
/// </summary>
public class ButtonController : MonoBehaviour {

	public bool buttonActive = true;
	public buttonTypes buttonType;
	public objectTypes objectType;
	public objectKinds objectKind;
	public int buttonLevel;

	internal Procedure onReleaseProcedure;

	internal Transform thisTransform;
	internal BoxCollider thisCollider;

	// Meshes and their renderers
	public MeshFilter thisMesh;
	public MeshFilter thisMesh2;
	public MeshFilter thisMesh3;
	public MeshFilter thisMesh4;
	public MeshFilter thisMesh5;
	public Renderer thisMeshRenderer;
	public Renderer thisMesh2Renderer;
	public Renderer thisMesh3Renderer;
	public Renderer thisMesh4Renderer;
	public Material[] thisMeshDarkMaterials;
	public TextMesh textMesh;
	public TextMesh textMesh2;
	public Renderer textMeshRenderer;
	public Transform notif;

	// Unit and action buttons of the level
	internal int unitCost;
	internal int upgradeCost;
	internal float refreshTime;
	internal float currentRefreshTime;
	internal Animation fadeTimerAnim;
	internal int consumeAmount;
	internal int consumeIndex;
	internal int powerUpAmount;

	// Upgrade window
	internal Transform selectButtons;
	internal Transform upgradeArrow;
	internal Renderer upgradeArrowRenderer;

	// Shop items and tabs
	public Scat sCat;
	public TextMesh sp;
	public TextMesh sAmount;
	public TextMesh sd;
	internal int sLevel;
	public Transform[] stars;
	internal Color sLabelColor;
	internal ButtonController sItemButton;
	internal string sItem;
	public Transform saleIcon;
	public Transform scTransform;
	public Transform scContainerTransform;
	public Transform scSliderTransform;

	// Windows the buy-acorn buttons came from
	internal Transform window;

	// Achievements, daily rewards, invites, tooltips
	public int aType;
	internal int dailyIndex;
	internal int inviteIndex;
	internal int nextTooltip;
	public Transform aClaimButton;
	public Renderer aClaimButtonRenderer;
	public TextMesh aClaimButtonText;
	public Renderer aClaimButtonTextRenderer;

	// The save-slot window's delete button: -1 while it waits for the slot to delete, then that slot until the
	// delete is confirmed or cancelled.
	internal int deleteSlot;

	private Vector3 pressScale;
	private bool pressed;
	private bool continueToUnlock;

	static readonly Color colorInactive = new Color(0.25f, 0.25f, 0.25f, 1f);

	void Awake() {
		thisTransform = transform;
		thisCollider = GetComponent<BoxCollider>();
		onReleaseProcedure = DefaultRelease;
		if (GuiManager.instance != null) {
			Register();
		}
	}

	void Start() {
		Register();
		if (thisMeshRenderer == null && thisMesh != null) {
			thisMeshRenderer = thisMesh.GetComponent<Renderer>();
		}
		if (thisCollider == null) {
			thisCollider = GetComponent<BoxCollider>();
		}
		// The power-up items of the level's power-up choice show their title, price and count (the shop refreshes
		// its own items as it opens).
		if (buttonType == buttonTypes.sItem && objectKind == objectKinds.powerup && GameManager.instance != null && GameManager.instance.gameScene == gameScenes.selectMenu) {
			GuiManager.instance.SetSItemText(this);
			GuiManager.instance.sItemAmountCheck(this);
		}
		// A skill charges from the level's start: the tutorial's walk waits for the coconut boost to charge
		// (GuiManager.TooltipSteps.cs keepTruckIntact). An animal is ready at once (its tutorial step points at it).
		if (buttonType == buttonTypes.action) {
			StartCoroutine(Refresh());
		}
		// The map's survival button stays hidden until the survival mode (special unlock 48) is had: won at level 16
		// (GuiManager.VictoryUI) or bought (SManager.Ba shows it then).
		if (PrefabManager.instance != null && this == PrefabManager.instance.mapEndlessButton) {
			int index = GameManager.IndexOfInt(DataManager.specialUnlockList, 48);
			if (DataManager.specialUnlockDataList[index]["lv"] == 0) {
				GameManager.SetLayer(thisTransform, 1);
			}
		}
		// A settings button's mark shows its saved setting (the game flips the Facebook mark with its setting:
		// GuiManager.StoreWindowsAndPopUps.cs, ScoreManager.cs).
		string setting = SettingKey();
		if (thisMesh2 != null && setting != null) {
			thisMesh2.gameObject.SetActive(DataManager.settings[setting] == 1);
		}
	}

	// The touch code looks buttons up by their transform; shop items are also listed in sItemList.
	void Register() {
		GuiManager.instance.buttonList[transform] = this;
		if (buttonType == buttonTypes.sItem && !GuiManager.instance.sItemList.Contains(this)) {
			GuiManager.instance.sItemList.Add(this);
		}
	}

	#region PRESS AND RELEASE
	internal void OnPress() {
		if (!pressed) {
			pressed = true;
			pressScale = thisTransform.localScale;
			thisTransform.localScale = pressScale * 0.9f;
		}
	}

	internal void UnPress() {
		if (pressed) {
			pressed = false;
			thisTransform.localScale = pressScale;
		}
	}

	internal void OnRelease(bool release) {
		if (release && buttonActive && onReleaseProcedure != null) {
			onReleaseProcedure();
		}
	}

	void DefaultRelease() {
		GuiManager gui = GuiManager.instance;
		switch (buttonType) {
			case buttonTypes.levelSelect:
				GameManager.level = buttonLevel;
				GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("Level"));
				break;
			case buttonTypes.unit:
				SendUnit();
				break;
			case buttonTypes.action:
				UseAction();
				break;
			case buttonTypes.unitSelect:
				gui.UnitSelectBarAdd((int)objectType);
				break;
			case buttonTypes.unitDeSelect:
				gui.UnitSelectBarRemove((int)objectType, thisTransform);
				break;
			case buttonTypes.actionSelect:
				gui.ActionSelectBarAdd((int)objectType);
				break;
			case buttonTypes.actionDeSelect:
				gui.ActionSelectBarRemove((int)objectType, thisTransform);
				break;
			case buttonTypes.upgradeSelect:
				// The shown item's button is the inactive one of its tab.
				foreach (KeyValuePair<Transform, ButtonController> entry in gui.buttonList) {
					if (entry.Value != this && entry.Value.buttonType == buttonTypes.upgradeSelect && entry.Value.objectKind == objectKind && !entry.Value.buttonActive) {
						entry.Value.ActivateButton();
					}
				}
				DeActivateButton();
				gui.ToggleUpgradeDetails((int)objectKind, (int)objectType);
				break;
			case buttonTypes.sItem:
				// A power-up of the level's power-up choice: one owned (or chosen) is chosen or unchosen; one not owned is
				// bought below, and SManager.Ba then chooses it (TogglePowerUp).
				int owned = GameManager.IndexOfInt(DataManager.inventoryList, (int)objectType);
				if (objectKind == objectKinds.powerup && GameManager.instance.gameScene == gameScenes.level && owned >= 0
					&& (DataManager.inventoryData[owned]["amount"] > 0 || GameManager.instance.selectedPowerUps.Contains((int)objectType))) {
					powerUpAmount = DataManager.inventoryData[owned]["amount"];
					TogglePowerUp();
					break;
				}
				// Real-money packs go to the store; the rest are paid in acorns after a confirm.
				int index = GameManager.IndexOfInt(SManager.sList, (int)objectType);
				if (index >= 0 && (int)SManager.sData[index]["curr"] == Curr.hard) {
					SManager.B((int)objectType);
				} else {
					gui.ToggleSConfirmWindow(true, this, (int)objectKind, (int)objectType);
				}
				break;
			case buttonTypes.aItem:
				AchieveManager.instance.ToggleClaimWindow(this);
				break;
			case buttonTypes.buySlot:
				// The buy-slot button of the skill bar is marked as an action (GuiManager.CreateActionSelectBar); the
				// unit bar's keeps the prefab's kind.
				gui.ToggleSConfirmWindow(true, this, (int)objectKinds.sUnlock, objectKind == objectKinds.action ? (int)objectTypes.actionSlotAdd : (int)objectTypes.unitSlotAdd);
				break;
			case buttonTypes.selectBack:
				gui.SelectWindowBack();
				break;
			case buttonTypes.selectContinue:
				gui.StartCoroutine(gui.SelectWindowContinue());
				break;
			default:
				SceneRelease();
				break;
		}
	}

	// Buttons held by the scenes: the handler named by the field that holds the button.
	void SceneRelease() {
		GuiManager gui = GuiManager.instance;
		PrefabManager pm = PrefabManager.instance;

		if (GalleryManager.instance != null) {
			GalleryManager gm = GalleryManager.instance;
			if (this == gm.galleryButton) { gm.ToggleWindow(); return; }
			if (this == gm.specialButton) { gm.ToggleSpecial((int)objectKind, (int)objectType); return; }
			if (gm.tabControllers != null && System.Array.IndexOf(gm.tabControllers, this) >= 0) { gm.CatSwitch(this); return; }
		}
		if (DailyRewardManager.instance != null) {
			DailyRewardManager dm = DailyRewardManager.instance;
			if (this == dm.doubleFreeButton) { dm.DoubleFree(); return; }
			if (this == dm.doublePayButton) { dm.DoublePay(); return; }
			if (this == dm.claimAcceptButton) { dm.AcceptItem(); return; }
			if (this == dm.closeButton) { dm.ToggleWindow(); return; }
		}
		if (InviteFriends.instance != null) {
			InviteFriends inv = InviteFriends.instance;
			if (this == inv.closeButton) { inv.ToggleWindow(); return; }
			if (this == inv.inviteButton) { inv.Invite(); return; }
			if (this == inv.selectAllButton) { inv.SelectAll(); return; }
			if (this == inv.rewardWindowClose) { inv.ToggleRewardWindow(false); return; }
			if (this == inv.rewardWindowAccept) { inv.AcceptReward(); return; }
			if (this == inv.rewardWindowRetry) { inv.ToggleRewardWindow(false); inv.Invite(); return; }
		}
		if (AchieveManager.instance != null) {
			AchieveManager am = AchieveManager.instance;
			if (this == am.closeButton) { am.ToggleWindow(); return; }
			if (this == am.claimAcceptButton) { am.Claim(); return; }
			if (this == am.doubleFreeButton) { am.DoubleFree(); return; }
			if (this == am.doublePayButton) { am.DoublePay(); return; }
			if (this == am.tabOnline) { ScoreManager.instance.OpenAchievement(); return; }
			if (am.tabControllers != null && System.Array.IndexOf(am.tabControllers, this) >= 0) { am.CatSwitch(this); return; }
		}
		if (pm != null && pm.sTabsControllers != null && System.Array.IndexOf(pm.sTabsControllers, this) >= 0) {
			sCatSwitch();
			return;
		}
		if (pm != null && pm.rateStars != null && System.Array.IndexOf(pm.rateStars, this) >= 0) {
			gui.RateWindowSubmit();
			return;
		}

		// Copies made with Instantiate keep the template's name with "(Clone)".
		string buttonName = gameObject.name.Replace("(Clone)", "");
		string setting = SettingKey();
		if (setting != null) {
			ToggleSetting(setting);
			return;
		}
		if (buttonName.StartsWith("saveSlot") && buttonName.Length == 9 && char.IsDigit(buttonName[8])) {
			// After the delete button, the slot picked is the one to delete: its confirm window shows.
			ButtonController delete = pm.deleteSaveSlot.GetComponent<ButtonController>();
			if (delete.deleteSlot < 0) {
				delete.deleteSlot = buttonName[8] - '0';
				GameManager.SetLayer(pm.saveSlotConfirmText.transform.parent, gui.buttonLayer);
				return;
			}
			gui.StartCoroutine(gui.SetSaveSlot(buttonName[8] - '0'));
			return;
		}

		switch (buttonName) {
			// Gallery slider items and daily rows and invite rows are copies of a template.
			case "sliderItemPrefab":
				GalleryManager.instance.itemSelect((int)objectKind, (int)objectType);
				break;
			case "dailyItem":
				DailyRewardManager.instance.ToggleClaimWindow(true);
				break;
			case "inviteItem":
				InviteFriends.instance.ToggleFriend(this);
				break;

			// Main menu
			case "mainMenuPlayButton":
				gui.StartCoroutine(gui.ToggleSmallWindow(pm.saveSlotWindow));
				break;
			case "settingsButton":
			case "mapSettingsButton":
				gui.StartCoroutine(gui.ToggleSmallWindow(pm.settingsWindow));
				break;
			case "deleteSaveSlot":
				deleteSlot = deleteSlot < 0 ? 0 : -1;
				break;
			case "saveSlotConfirmDelete":
				ButtonController deleteButton = pm.deleteSaveSlot.GetComponent<ButtonController>();
				DataManager.instance.DeleteSlot(deleteButton.deleteSlot);
				TrackManager.Track(trackEventNames.deleteSaveSlot, deleteButton.deleteSlot);
				goto case "saveSlotConfirmCancel";
			case "saveSlotConfirmCancel":
				pm.deleteSaveSlot.GetComponent<ButtonController>().deleteSlot = 0;
				GameManager.SetLayer(pm.saveSlotConfirmText.transform.parent, 1);
				break;
			case "creditsButton":
				gui.StartCoroutine(gui.ShowCredits());
				break;
			case "credits":
				gui.StartCoroutine(gui.HideCredits());
				break;
			case "quitButton":
			case "quitWindowYes":
				gui.QuitButton();
				break;
			case "quitWindowNo":
				gui.ToggleQuitWindow(false);
				break;
			case "facebookButton":
				GameManager.instance.Facebook();
				break;
			case "twitterButton":
				GameManager.instance.Twitter();
				break;
			case "mailFeedbackButton":
				GameManager.GoToWebPage(DataManager.feedbackUrl);
				break;
			case "facebookSignIn":
				StartCoroutine("FacebookConnecting");
				ScoreManager.instance.CallFBLogin();
				break;
			case "facebookShare":
				ScoreManager.instance.FacebookShare();
				break;
			case "facebookLoginWindowCancel":
				ScoreManager.instance.FacebookLoginCancel();
				break;
			case "gamecenterButton":
			case "leaderboardSettingsButton":
			case "mapScoreButton":
				ScoreManager.instance.OpenScore();
				break;
			case "googlePlayButton":
			case "amazonButton":
				ScoreManager.instance.OpenAchievement();
				break;
			case "googlePlayConnectButton":
				ScoreManager.instance.GoogleLogin();
				break;
			case "amazonConnectButton":
				ScoreManager.instance.AmazonInit();
				break;

			// Map
			case "mapBackButton":
				gui.StartCoroutine(gui.MapMenuBack());
				break;
			case "mapUpgradeButton":
			case "upgradeDone":
				gui.StartCoroutine(gui.ToggleWindow(pm.upgradeWindow));
				break;
			case "mapShopButton":
			case "sDoneButton":
				gui.ToggleSWindow();
				break;
			case "mapAchievementButton":
				AchieveManager.instance.ToggleWindow();
				break;
			case "dailyWindowButton":
				DailyRewardManager.instance.ToggleWindow();
				break;
			case "inviteFriendsButton":
				InviteFriends.instance.ToggleWindow();
				break;
			case "mapEndlessButton":
				// Level 0 is the endless (survival) level.
				GameManager.level = 0;
				GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("Level"));
				break;
			case "mapAcornAmountButton":
				gui.shopAcornWindow.ToggleWindow();
				break;
			case "mapLeafAmountButton":
				gui.shopLeafWindow.ToggleWindow();
				break;
			case "buyUnlockMapButton":
				gui.ToggleSConfirmWindow(true, pm.buyUnlockMapItem, (int)pm.buyUnlockMapItem.objectKind, (int)pm.buyUnlockMapItem.objectType);
				break;
			case "buyUnlockMapItem":
			case "buyUnitSlotItem":
			case "buyActionSlotItem":
				gui.ToggleSConfirmWindow(true, this, (int)objectKind, (int)objectType);
				break;
			case "sUnitBuyButton":
				// An animal's elite star is an unlock item (its count in DataManager.unlockDataList); the window
				// writes only the animal's type (and, for a locked one, kind unit) on this button.
				gui.ToggleSConfirmWindow(true, this, (int)objectKinds.sUnlock, (int)objectType);
				break;
			case "buyUnlockMapItemClose":
				gui.ToggleSConfirmWindow(false, pm.buyUnlockMapItem, (int)pm.buyUnlockMapItem.objectKind, (int)pm.buyUnlockMapItem.objectType);
				break;
			case "rateSubmitYes":
				gui.HideRateWindow();
				// The store's review page, as the game's rate pop-up opens it (GuiManager.StoreWindowsAndPopUps.cs).
				bool samsung = SManager.storeType == SmartIAPStoreType.Samsung;
				try {
					GameManager.GoToWebPage(samsung ? DataManager.samsungReviewURL : DataManager.reviewURL);
				} catch (System.Exception) {
					GameManager.GoToWebPage(samsung ? DataManager.samsungReviewURLWeb : DataManager.reviewURLWeb);
				}
				break;
			case "rateSubmitNo":
				gui.HideRateWindow();
				break;
			case "tooltipButtonController":
				gui.HideTooltip();
				if (nextTooltip > 0) {
					gui.NewTooltip(nextTooltip);
				}
				break;

			// Upgrade window
			case "upgradeTabUnits":
				gui.ToggleUpgradeTabs((int)objectKinds.unit);
				break;
			case "upgradeTabActions":
				gui.ToggleUpgradeTabs((int)objectKinds.action);
				break;
			case "upgradeButtonController":
				gui.Upgrade((int)objectKind, (int)objectType, upgradeCost);
				break;
			case "upgradeUnlockButton":
				gui.Upgrade((int)pm.upgradeButtonController.objectKind, (int)pm.upgradeButtonController.objectType);
				break;
			case "upgradeResetButton":
				gui.UpgradeResetConfirm(true);
				break;
			case "upgradeResetConfirm":
				gui.UpgradeReset((int)objectKind, (int)objectType);
				gui.UpgradeResetConfirm(false);
				break;
			case "upgradeResetCancel":
				gui.UpgradeResetConfirm(false);
				break;
			case "upgradeResetBuy":
				gui.UpgradeResetConfirm(false);
				gui.StartCoroutine(gui.WindowToSWindow(pm.upgradeWindow, Scat.s, (int)objectTypes.upgradeReset));
				break;

			// Shop dialogs
			case "sConfirmBuy":
				gui.ToggleSConfirmWindow(false, sItemButton, (int)objectKind, (int)objectType);
				SManager.Ba((int)objectKind, (int)objectType, sItemButton, true);
				break;
			case "sConfirmCancel":
				gui.ToggleSConfirmWindow(false, sItemButton);
				break;
			case "sConfirmBuyAcorn":
				gui.ToggleSConfirmWindow(false, sItemButton);
				gui.shopAcornWindow.ToggleWindow();
				break;
			// Closed by the back action its opener set (ToggleSConfirmWindow also lowers the touch layer it raised).
			case "windowBuyAcorn":
				gui.backButtonProcedure();
				gui.shopAcornWindow.ToggleWindow();
				break;
			case "windowBuyAcornCancel":
				gui.backButtonProcedure();
				break;
			case "sFailedRetry":
				gui.ToggleSFailedWindow(false);
				SManager.B(sItem);
				break;
			case "sFailedClose":
				gui.ToggleSFailedWindow(false);
				break;
			case "sWaitCancel":
				SManager.PCancelled();
				break;

			// Level
			case "powerupNext":
				// The power-ups chosen, the level starts.
				gui.StartCoroutine(gui.LevelUIRoutine2());
				break;
			case "pauseButton":
				gui.TogglePauseWindow(true);
				break;
			case "resumeButton":
				gui.TogglePauseWindow(false);
				break;
			case "foodField":
				if (GameManager.instance.foodLevel < GameManager.instance.foodMaxLevel) {
					int cost = GameManager.instance.foodUpgradeCost[GameManager.instance.foodLevel - 1];
					if (GameManager.instance.foodAmount >= cost) {
						GameManager.instance.UpgradeFoodLevel();
						gui.UpdateFoodAmount(-cost, true);
					}
				}
				break;
			case "consumeMelonButton":
				Consume();
				GameManager.instance.MelonEffect();
				break;
			case "consumeMushroomButton":
				Consume();
				GameManager.instance.MushroomEffect();
				break;
			case "gameOverContinue":
				if (continueToUnlock) {
					continueToUnlock = false;
					gui.StartCoroutine(gui.ShowUnlockObject());
				} else {
					GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("MapMenu"));
				}
				break;
			case "unlockContinue":
				// The reward's window, after the unlock: back to the map.
				GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("MapMenu"));
				break;
			case "gameOverReplay":
				GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("Level"));
				break;
			case "unlock":
				// The reward in the level's preview (tag "unlock"), tapped on the unlock screen: it is freed.
				gui.StartCoroutine(gui.UnlockObject());
				break;
			case "facebookBrag":
				ScoreManager.instance.FacebookBrag();
				break;
		}
	}
	#endregion

	#region LEVEL BUTTONS
	// Spends the food and sends the animal into the level, then waits out its refresh time.
	void SendUnit() {
		if (GameManager.instance.gameState != gameStates.running || currentRefreshTime < refreshTime || GameManager.instance.foodAmount < unitCost) {
			return;
		}
		GuiManager.instance.UpdateFoodAmount(-unitCost, true);
		GameManager.instance.AddObject((int)objectKinds.unit, (int)objectType);
		StartCoroutine(Refresh());
	}

	// Uses the skill, then waits out its refresh time.
	void UseAction() {
		if (GameManager.instance.gameState != gameStates.running || currentRefreshTime < refreshTime) {
			return;
		}
		GameManager.instance.AddObject((int)objectKinds.action, (int)objectType);
		StartCoroutine(Refresh());
	}

	// The refresh time counts while the level runs.
	IEnumerator Refresh() {
		DeActivateButton();
		currentRefreshTime = 0;
		if (fadeTimerAnim != null) {
			fadeTimerAnim.Play("idle");
		}
		while (currentRefreshTime < refreshTime) {
			yield return new WaitForSeconds(0.1f);
			if (GameManager.instance.gameState == gameStates.running) {
				currentRefreshTime += 0.1f;
			}
			if (fadeTimerAnim != null && refreshTime > 0) {
				fadeTimerAnim["idle"].time = fadeTimerAnim["idle"].length * Mathf.Clamp(currentRefreshTime / refreshTime, 0f, 1f);
				fadeTimerAnim.Sample();
			}
		}
		currentRefreshTime = refreshTime;
		if (fadeTimerAnim != null) {
			fadeTimerAnim.Stop();
		}
		if (buttonType != buttonTypes.unit || GameManager.instance.foodAmount >= unitCost) {
			ActivateButton();
		}
	}

	// The refresh time becomes the given seconds; a timer already past it ends at once.
	internal void ChangeTimer(int time) {
		refreshTime = time;
		if (currentRefreshTime > refreshTime) {
			currentRefreshTime = refreshTime;
		}
	}

	// One item of the consumable is used up.
	void Consume() {
		consumeAmount--;
		DataManager.inventoryData[consumeIndex]["amount"] = consumeAmount;
		if (textMesh != null) {
			textMesh.text = Mathf.Clamp(consumeAmount, 0, 99).ToString();
		}
		if (consumeAmount <= 0) {
			DeActivateButton();
			GameManager.SetLayer(thisTransform, 1);
		}
	}

	internal void FoodButtonToggle(bool state) {
		if (state) {
			ActivateButton();
		} else {
			DeActivateButton();
		}
	}

	// Blinks the food upgrade button while it is affordable.
	IEnumerator FoodButtonEffect() {
		while (true) {
			if (buttonActive && thisMeshRenderer != null) {
				thisMeshRenderer.material.color = GuiManager.colorWhite;
				yield return new WaitForSeconds(0.5f);
				thisMeshRenderer.material.color = GuiManager.colorNormal;
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	internal void FadeEffect(bool state) {
		if (thisMeshRenderer == null && thisMesh != null) {
			thisMeshRenderer = thisMesh.GetComponent<Renderer>();
		}
		if (thisMeshRenderer != null) {
			thisMeshRenderer.material.color = state ? colorInactive : GuiManager.colorNormal;
		}
	}

	internal void LevelContinueToUnlock() {
		continueToUnlock = true;
	}
	#endregion

	#region LOOK
	internal void ActivateButton() {
		buttonActive = true;
		SetColor(GuiManager.colorNormal);
	}

	internal void DeActivateButton() {
		buttonActive = false;
		SetColor(colorInactive);
	}

	void SetColor(Color color) {
		if (thisMeshRenderer == null && thisMesh != null) {
			thisMeshRenderer = thisMesh.GetComponent<Renderer>();
		}
		if (thisMeshRenderer != null) {
			thisMeshRenderer.material.color = color;
		}
	}

	internal void SetMeshMaterials(bool dark) {
		if (thisMeshRenderer != null && dark && thisMeshDarkMaterials != null) {
			thisMeshRenderer.sharedMaterials = thisMeshDarkMaterials;
		}
		SetColor(dark ? colorInactive : GuiManager.colorNormal);
	}

	internal void SetObjectKind(objectKinds kind) {
		objectKind = kind;
	}

	// Shows the arrow of an upgrade button when its next level is affordable with leaves.
	internal void ToggleUpgradeArrow() {
		if (upgradeArrow == null) {
			return;
		}
		int lv = 0;
		if (objectKind == objectKinds.unit) {
			lv = DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, (int)objectType)]["lv"];
		} else {
			lv = DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, (int)objectType)]["lv"];
		}
		bool show = lv > 0 && lv < DataManager.maxUpgradeLevel && DataManager.GetUpgradeCost((int)objectKind, (int)objectType, lv) <= DataManager.leafAmount;
		upgradeArrow.gameObject.SetActive(show);
	}

	internal void upgradeTabActive() {
		buttonActive = false;
		if (selectButtons != null) {
			selectButtons.gameObject.SetActive(true);
		}
	}

	internal void upgradeTabDeActive() {
		buttonActive = true;
		if (selectButtons != null) {
			selectButtons.gameObject.SetActive(false);
		}
	}

	// Flips the check mark of a settings button.
	internal void SettingsButtonsToggle() {
		if (thisMesh2 != null) {
			thisMesh2.gameObject.SetActive(!thisMesh2.gameObject.activeSelf);
		}
	}

	// The setting a button named "<key>SettingsButton" switches, or null.
	string SettingKey() {
		string buttonName = gameObject.name.Replace("(Clone)", "");
		string key = buttonName.Replace("SettingsButton", "");
		return key != buttonName && DataManager.settings.ContainsKey(key) ? key : null;
	}

	// A button named "<key>SettingsButton" switches DataManager.settings[key] on and off.
	void ToggleSetting(string key) {
		DataManager.settings[key] = DataManager.settings[key] == 1 ? 0 : 1;
		SettingsButtonsToggle();
		if (key == "music") {
			AudioManager.instance.MuteMusic(DataManager.settings[key] != 1);
		} else if (key == "sfx") {
			AudioManager.instance.MuteSfx(DataManager.settings[key] != 1);
		}
		DataManager.instance.SaveSettings();
	}

	IEnumerator FacebookConnecting() {
		string text = TextManager.GetText("connecting");
		int dots = 0;
		while (true) {
			if (textMesh != null) {
				textMesh.text = text + new string('.', dots);
			}
			dots = (dots + 1) % 4;
			yield return new WaitForSeconds(0.3f);
		}
	}

	internal void FacebookTryAgain() {
		if (textMesh != null) {
			textMesh.text = TextManager.GetText("facebook connect failed");
		}
	}
	#endregion

	#region NOTIFICATIONS
	// The map's upgrade button shows its badge while an owned animal or skill can be upgraded.
	internal void UpgradeNotification() {
		bool show = false;
		for (int i = 0; i < DataManager.unitList.Length; i++) {
			int lv = DataManager.unitDataList[i]["lv"];
			if (lv > 0 && lv < DataManager.maxUpgradeLevel && DataManager.GetUpgradeCost((int)objectKinds.unit, DataManager.unitList[i], lv) <= DataManager.leafAmount) {
				show = true;
			}
		}
		for (int i = 0; i < DataManager.actionList.Length; i++) {
			int lv = DataManager.actionDataList[i]["lv"];
			if (lv > 0 && lv < DataManager.maxUpgradeLevel && DataManager.GetUpgradeCost((int)objectKinds.action, DataManager.actionList[i], lv) <= DataManager.leafAmount) {
				show = true;
			}
		}
		if (notif != null) {
			notif.gameObject.SetActive(show);
		}
	}

	// The achievement button shows its badge while a reached achievement waits to be claimed.
	internal void AchievementNotification() {
		bool show = false;
		if (AchieveManager.achievementStatus != null) {
			foreach (int status in AchieveManager.achievementStatus) {
				if (status == 1) {
					show = true;
				}
			}
		}
		if (notif != null) {
			notif.gameObject.SetActive(show);
		}
	}

	// The daily button shows its badge while today's reward can be claimed.
	internal void DailyNotification() {
		if (notif != null) {
			notif.gameObject.SetActive(DataManager.instance.dbADateCheck());
		}
	}
	#endregion

	#region SHOP
	// Makes this shop tab the shown one: its strip is shown and dragged, the others are hidden.
	internal void sCatSwitch() {
		foreach (ButtonController tab in PrefabManager.instance.sTabsControllers) {
			if (tab != this) {
				tab.buttonActive = true;
				tab.SetColor(GuiManager.colorNormal);
				if (tab.scTransform != null) {
					tab.scTransform.gameObject.SetActive(false);
				}
			}
		}
		buttonActive = false;
		SetColor(colorInactive);
		if (scTransform != null) {
			scTransform.gameObject.SetActive(true);
		}
		GuiManager.instance.sCatTransform = scTransform;
		if (scSliderTransform != null) {
			scSliderTransform.localPosition = new Vector3(0, 0, 0);
			GuiManager.instance.sDragTransform = scSliderTransform;
		}
		float limit = 0;
		if (scContainerTransform != null) {
			foreach (Transform item in scContainerTransform) {
				limit = System.Math.Max(limit, item.localPosition.x - 10f);
			}
		}
		GuiManager.instance.sDragLimitX = limit;
	}

	// The price of a real-money item, in the store's currency.
	internal void UpdateHardPrice() {
		if (sp != null) {
			sp.text = SManager.currency + SManager.GetP((int)objectType);
		}
	}

	internal void sItemFade(bool fade) {
		SetColor(fade ? colorInactive : GuiManager.colorNormal);
		if (textMeshRenderer != null) {
			textMeshRenderer.material.color = fade ? GuiManager.colorMilkDark : GuiManager.colorBrown;
		}
	}

	// A locked item (an animal not yet owned) looks faded and can still be bought to unlock it.
	internal void sItemLock() {
		sItemFade(true);
	}

	internal void sItemUnLock() {
		sItemFade(false);
	}

	internal void sItemDeActivate() {
		DeActivateButton();
	}

	// A power-up item shows how many are owned; in the level's power-up choice it is chosen for the level or unchosen
	// (GameManager.selectedPowerUps, which GameManager.SetPowerUps uses up), and looks pressed while chosen.
	internal void TogglePowerUp() {
		if (sAmount != null) {
			sAmount.text = "" + powerUpAmount;
		}
		if (GameManager.instance == null || GameManager.instance.gameScene != gameScenes.level) {
			return;
		}
		List<int> chosen = GameManager.instance.selectedPowerUps;
		if (chosen.Contains((int)objectType)) {
			chosen.Remove((int)objectType);
			SetColor(GuiManager.colorNormal);
		} else if (powerUpAmount > 0) {
			chosen.Add((int)objectType);
			SetColor(colorInactive);
		}
	}

	// An achievement item can be pressed while its achievement is reached and not yet claimed.
	internal void aStatusCheck() {
		AchieveManager.instance.SetItemStatus(this);
	}
	#endregion
}
