/*
 * Builds the in-game level GUI and hands control to the player in stages spread across frames.
 * LevelUI does immediate setup and then starts LevelUIRoutine, which pre-instantiates unit
 * prefabs, builds the top and bottom bars, waits for the player's loaded flag and releases
 * physics. If power-ups are available, the routine stops there without starting LevelUIRoutine2.
 * Otherwise it waits on the loading screen toggle and starts LevelUIRoutine2, which applies
 * power-ups, music and food displays, plays the bar animations and calls LevelUIShow to start
 * timers, input, the update loop and the repeating tooltip checks. The remaining methods build the
 * select-screen bars, show map bubbles and sale icons, and toggle pause, all through fields shared
 * across this partial class such as levelTopBar, actionBar, timer and consumeButtons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public partial class GuiManager : MonoBehaviour {

    /// <summary>
    /// Runs in one frame. It clears the old GUI and resets scene state before the coroutine starts
    /// building anything, so the new bars never coexist with leftovers from the previous screen.
    /// </summary>
    void LevelUI() {
        #region FADE INTRO
        // Forces the loading screen's fade value to 1. The material is shared, so every renderer
        // using it changes, and the comparison skips a redundant write.
        if (PrefabManager.instance.loadingScreen.sharedMaterial.GetFloat("_Fade") != 1.0f) PrefabManager.instance.loadingScreen.sharedMaterial.SetFloat("_Fade", 1.0f);
        #endregion

        GameManager.instance.gameScene = gameScenes.level;                              // set game scene

        #region ANALYTICS
        // The area string is "Level " plus the level number, so survival (level 0) reports as
        // "Level 0".
        if (GA.SettingsGA != null) GA.SettingsGA.SetCustomArea("Level " + GameManager.level);       // analytics regions
        #endregion

        TrackManager.Track(trackEventNames.pageEnter, 3);

        // Removes the enemy previewed on the previous screen. It is hidden, deactivated and parked
        // under the trash container, and the reference is cleared so this block runs only once per
        // preview.
        if (GameManager.instance.preShowEnemy != null) {
            // Throughout this file layer 1 hides an element and layer 25 shows it, as the
            // hide/show pairs below do.
            GameManager.SetLayer(GameManager.instance.preShowEnemy, 1);
            GameManager.instance.preShowEnemy.gameObject.SetActive(false);
            GameManager.instance.preShowEnemy.SetParent(PrefabManager.instance.trash, false);
            GameManager.instance.preShowEnemy = null;
        }

        // Must run before CreateLevelTopBar and CreateLevelBottomBar, which replace
        // topBarContainer and bottomBarContainer with new objects.
        ClearGui();             // clear GUI elements

        // camera H offset
        if (cameraHOffset != 0 || (cameraVOffset != 0 && PrefabManager.instance.tooltipRight != null && PrefabManager.instance.tooltipLeft != null && PrefabManager.instance.tooltipHead != null && PrefabManager.instance.tooltipText != null && PrefabManager.instance.pauseWindow != null)) {

            // The right tooltip moves right by cameraHOffset and the left one moves left by the
            // same amount. For example, an offset of 0.5 spreads them 1.0 further apart.
            PrefabManager.instance.tooltipRight.localPosition = new Vector2(PrefabManager.instance.tooltipRight.localPosition.x + cameraHOffset, PrefabManager.instance.tooltipRight.localPosition.y);
            PrefabManager.instance.tooltipLeft.localPosition = new Vector2(PrefabManager.instance.tooltipLeft.localPosition.x - cameraHOffset, PrefabManager.instance.tooltipLeft.localPosition.y);

            // The vertical offset is applied to the pause window's world position, not its local
            // one.
            PrefabManager.instance.pauseWindow.transform.position = new Vector3(PrefabManager.instance.pauseWindow.transform.position.x, PrefabManager.instance.pauseWindow.transform.position.y + cameraVOffset, PrefabManager.instance.pauseWindow.transform.position.z);

            // moved final wave number
            PrefabManager.instance.finalWave.transform.parent.parent.localScale = new Vector3(PrefabManager.instance.finalWave.transform.parent.parent.localScale.x + (cameraHOffset * 0.20f),
                PrefabManager.instance.finalWave.transform.parent.parent.localScale.y + (cameraHOffset * 0.20f), 1.0f);
        }

        // Uses material rather than sharedMaterial, so only this renderer's instance gets the
        // brown tint.
        if (PrefabManager.instance.pauseWindowTitle != null) PrefabManager.instance.pauseWindowTitle.GetComponent<Renderer>().material.color = GuiManager.colorBrown;     // set pause menu color

        if (GameManager.instance.bigTruck != null) GameManager.instance.bigTruck.enemyController.BigTruckSleepShow();

        // Everything after this point runs as a coroutine, so the heavier work is split over many
        // frames.
        StartCoroutine(LevelUIRoutine());
    }

    /// <summary>
    /// Order matters: the top bar creates playerHpBar, actionBar and the timers that later steps
    /// read, and the camera starts only after the player reports loaded terrain.
    /// </summary>
    IEnumerator LevelUIRoutine() {
        for (int i = 0; i < selectedUnitsMax; i++) {                                                    // pre-instantiate prefabs
            // A zero entry is an empty slot and is skipped. Each chosen unit gets 20 prepared
            // objects, with a 0.01 s pause between units to spread the instantiation cost.
            if (DataManager.selectedUnits[i] != 0) {
                GameManager.instance.PrepareObject((int)objectKinds.unit, DataManager.selectedUnits[i], 20);
                yield return new WaitForSeconds(0.01f);
            }
        }

        // Must come before SetPowerUpIcons and CreateConsumeButtons, which parent to playerHpBar
        // and actionBar created here.
        CreateLevelTopBar();                                    // create level version of the top bar
        yield return new WaitForSeconds(0.1f);

        // True in every case except level 1 with tutorialLevel 0. For example, level 1 with
        // tutorialLevel 1 gets a bottom bar, but the first tutorial stage does not, so
        // levelBottomBar stays null there.
        if (GameManager.level != 1 || (GameManager.level == 1 && DataManager.tutorialLevel > 0)) {     // not tutorial
            CreateLevelBottomBar();                             // create level version of the bottom bar
            GameManager.instance.InstantBananaSpawn();          // banana
            yield return new WaitForSeconds(0.1f);
        }

        // average selected units upgrade level
        GameManager.instance.SetAverageUpgradeLevel();

        #region SPECIAL BOSSES
        // Spawns the prefab in slot 33 only if one is loaded, at height 5.2, the same height
        // LevelUIShow resets the player to.
        if(PrefabManager.instance.prefabTable[33] != null) Instantiate(PrefabManager.instance.prefabTable[33], new Vector3(0, 5.2f, 0), Quaternion.identity);
        #endregion

        // terrain
        yield return new WaitForFixedUpdate();
        // Waits for a physics step plus half a second, then polls PlayerController.instance.loaded
        // every 0.1 s until it turns true.
        yield return new WaitForSeconds(0.5f);

        // wait terrain load and x first chunks generate
        while (!PlayerController.instance.loaded) yield return new WaitForSeconds(0.1f);

        // The camera is placed and started only once the terrain is loaded.
        CameraController.instance.MoveToStartPos();
        // Started by name, so it can also be stopped by name.
        CameraController.instance.StartCoroutine("FollowTarget");        // activate camera

        // objective tooltip
        if (selectedUnitButtonTable.Count < 4) {                         // 1, 2 or 3 slots selected
            // The objective tooltip appears on levels 2 to 8 and on the second tutorial stage of
            // level 1. It sits 1.5 right of the food button and is parented to levelBottomBar, so
            // it moves with that bar.
            if (GameManager.level > 1 || (GameManager.level == 1 && DataManager.tutorialLevel == 1)) {
                if (GameManager.level < 9)
                    if (foodButton != null) {
                        tooltipObjective = (TextMesh)Instantiate(PrefabManager.instance.tooltipObjective, new Vector3(foodButton.transform.position.x + 1.5f, levelBottomBar.position.y - 0.05f, levelBottomBar.position.z), Quaternion.identity);
                        tooltipObjective.transform.parent = levelBottomBar;
                        // Replaces the tooltip text once the player reaches the last tree.
                        StartCoroutine(SetTooltipObjectiveMessage());
                    }
            }
        }

        #region GIVE CONTROL AS PLAYER LOAD EVERYTHING
        yield return new WaitForSeconds(0.1f);

        // Physics takes over the player body only here, after terrain and GUI are in place,
        // followed by a physics step and half a second of settling.
        PlayerController.instance.thisRigidbody.isKinematic = false;
        yield return new WaitForFixedUpdate();
        yield return new WaitForSeconds(0.5f);
        #endregion

        // controls (always allow last)
        if (GameManager.level == 1) {           // set controls unavailable at first
            // Level 1 starts with all movement flags off. The tutorial stage picks tooltip 2 or 7,
            // and any other stage shows nothing and leaves powerUpAvailable unchanged.
            PlayerController.instance.movable = false;
            playerRightAllowed = false;
            playerLeftAllowed = false;
            playerStopAllowed = false;
            playerDirectionAllowed = false;

            if (DataManager.tutorialLevel == 0) NewTooltip(2, true);         // tutorial 1   (use pinch zoom out, HIDE AFTER)
            else if (DataManager.tutorialLevel == 1) NewTooltip(7, true);    // tutorial 2   (select pumpkin launcher)
        }
        else powerUpAvailable = true;

        // power-up selection
        if (powerUpAvailable) {
            // Power-up branch: shows the next button's parent and ends this routine without
            // starting LevelUIRoutine2, so the level continues only when LevelUIRoutine2 is
            // started from elsewhere (it is internal for that reason). The loading screen toggle
            // is not awaited here.
            GameManager.SetLayer(PrefabManager.instance.powerupNext.transform.parent, 25);       // select score to continue
            // A tooltipStatus value of 0 means the tooltip has not been shown yet, so tooltip 36
            // appears once and not on top of another tooltip.
            if (!tooltipShowing && DataManager.tooltipStatus[36] == 0) NewTooltip(36, false);    // display once
            StartCoroutine(ToggleLoadingScreen());
        }
        else {
            // Without power-ups, the loading screen toggle must finish before the level proceeds.
            yield return StartCoroutine(ToggleLoadingScreen());
            StartCoroutine(LevelUIRoutine2());
        }
    }

    /// <summary>
    /// Shows at most one tooltip per call, in priority order 38, 39, 33, and each only while its
    /// status is still 0. Tooltip 39 also needs level 4 to 9, a timer and a first event icon.
    /// </summary>
    void LevelTooltip() {
        if (!tooltipShowing) {
            if (DataManager.tooltipStatus[38] == 0 && consumeButtons.Count > 0) NewTooltip(38, false);                                                                                                  // consume button      (melons\mushrooms)
            else if (DataManager.tooltipStatus[39] == 0 && GameManager.level > 3 && GameManager.level < 10 && levelTimer != null && timerEventIcons.Count > 0 && timerEventIcons[0] != null) NewTooltip(39, false);        // event icon tooltip
            else if (DataManager.tooltipStatus[33] == 0 && cameraButton != null) NewTooltip(33, false);                                                                                                     // camera
        }
    }

    /// <summary>
    /// Second half of the start sequence. It hides the power-up prompt, applies the chosen
    /// power-ups and adds their icons, then starts music, food displays and the level run before
    /// the bars animate in.
    /// </summary>
    internal IEnumerator LevelUIRoutine2() {
        GameManager.SetLayer(PrefabManager.instance.powerupNext.transform.parent, 1);       // hide power-up next
        GameManager.instance.SetPowerUps();                                                 // set power-ups

        SetPowerUpIcons();                                  // power-up icons
        GameManager.instance.PowerUpsActivate();            // power-ups (damage, HP)
        // Stops the menu touch handler by name. This only affects a coroutine that was started
        // with the same string name.
        StopCoroutine("DetectTouch");                       // stop detecting touch in menus

        // A music setting of 1 means music is on.
        if (DataManager.settings["music"] == 1) AudioManager.instance.LevelMusic();        // level theme

        // food limit display
        SetFoodLimitNumber(GameManager.instance.foodLimit[(GameManager.instance.foodLevel - 1)], false);
        // foodLevel is 1-based, so foodLevel 1 reads foodLimit[0]. The amount display is fed the
        // same limit value as the limit display above.
        UpdateFoodAmount(GameManager.instance.foodLimit[(GameManager.instance.foodLevel - 1)], false, true);       // update food amount

        // Uses the same tutorial test as the bottom bar: only the first stage of level 1 skips
        // RunLevel.
        if (GameManager.level != 1 || (GameManager.level == 1 && DataManager.tutorialLevel > 0)) GameManager.instance.RunLevel();    // run level timer (farm)

        // Each bar animates in only if it was built; the first tutorial stage has no bottom bar.
        if (levelBottomBar != null) levelBottomBarAnim.Play("BottomBarShow");
        if (levelTopBar != null) levelTopBarAnim.Play("TopBarShow");
        // Waits for the top bar's show animation to finish, so levelStart below marks the moment
        // the bars are fully visible.
        yield return new WaitForSeconds(levelTopBarAnim["TopBarShow"].length);

        // Level time is measured from here, after the animation wait, rather than from when the
        // scene loaded.
        GameManager.instance.levelStart = Time.time;
        TrackManager.Track(trackEventNames.levelEnter);           // track level start

        LevelUIShow();
    }

    /// <summary>
    /// Final start step. It reveals the consume buttons, starts food gain, bananas, timers, touch
    /// input, the game update loop and the repeating tooltip checks, then shows at most one
    /// first-time tooltip.
    /// </summary>
    void LevelUIShow() {
        // The consume buttons are made visible only now, after the bars have animated in.
        foreach (ButtonController bc in consumeButtons) GameManager.SetLayer(bc.transform, 25);

        // Automatic food gain uses the same tutorial test, so the first stage of level 1 gets
        // none.
        if (GameManager.level != 1 || (GameManager.level == 1 && DataManager.tutorialLevel > 0)) StartCoroutine(FoodAuto());  // gain food

        // Level 0 uses the endless timer. Other levels run the regular timer only if CreateTimer
        // made one, which happens only for levels above 3 other than 6.
        if (GameManager.level != 1) {
            GameManager.instance.StartBananaSpawn();                        // banana
            if (GameManager.level == 0) RunEndlessTimer();                  // endless timer
            else if (timer != null) RunTimer();                             // level timer
        }

        // A player below height 4 is put back at (0, 5.2, 0) before input starts.
        if (PlayerController.instance.thisTransform.position.y < 4.0f) PlayerController.instance.thisTransform.position = new Vector3(0.0f, 5.2f, 0.0f);      // reset player position

        // detect player input
        if (DataManager.swipeControl) StartCoroutine("DetectTouchLevel");
        else StartCoroutine("DetectTouchLevel");

        // run level
        GameManager.instance.StartCoroutine(GameManager.instance.CustomUpdate());

        // level events
        GameManager.instance.InvokeRepeating("TooltipNotifRight", 0.011f, 0.1f);
        // Each check repeats every 0.1 s. Start delays step by 0.001 s from 0.011, which fixes the
        // order in which they first fire. They are invoked by name on GameManager, so renaming
        // those methods silently breaks this.
        GameManager.instance.InvokeRepeating("TooltipNotifLeft", 0.012f, 0.1f);
        GameManager.instance.InvokeRepeating("TooltipTrunkRight", 0.013f, 0.1f);
        GameManager.instance.InvokeRepeating("TooltipTrunkLeft", 0.014f, 0.1f);
        GameManager.instance.InvokeRepeating("TooltipFightRight", 0.015f, 0.1f);
        GameManager.instance.InvokeRepeating("TooltipFightLeft", 0.016f, 0.1f);

        LevelTooltip();
    }

    /// <summary>
    /// Sets powerUpAvailable when any of the four listed items has an amount above 0. It never
    /// resets the flag to false, so an earlier true stays.
    /// </summary>
    void PreparePowerUpSelect() {
        if (DataManager.inventoryData[(GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryBlueJelly))]["amount"] > 0 || DataManager.inventoryData[(GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryFreeze))]["amount"] > 0
            || DataManager.inventoryData[(GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryBurger))]["amount"] > 0
            || DataManager.inventoryData[(GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryShuffle))]["amount"] > 0) powerUpAvailable = true;
    }

    /// <summary>
    /// Lays icons out relative to playerHpBar, which must exist first. Traced: icon 0 at (2.45,
    /// 0.32), icon 1 at (3.05, 0.32), icon 2 resets to (2.45, -0.22), icon 3 at (3.05, -0.22), icon
    /// 4 at (3.65, -0.22).
    /// </summary>
    void SetPowerUpIcons() {
        float powerPos = 2.45f;                                 // pos of icon
        float powerPosV = 0.32f;

        Transform icon;

        for (int i = 0; i < powerUpIcons.Count; i++) {
            if (i == 2) {        // 3rd item
                powerPos = 2.45f;
                powerPosV = -0.22f;
            }

            icon = Instantiate(powerUpIcons[i], new Vector3(playerHpBar.position.x + powerPos, playerHpBar.position.y + powerPosV, playerHpBar.position.z), Quaternion.identity) as Transform;
            // Icons are shrunk to 55% of the prefab scale. The layer is set on the root object
            // only.
            icon.localScale = new Vector3(icon.localScale.x * 0.55f, icon.localScale.y * 0.55f, 1);
            icon.gameObject.layer = 25;

            // Positioned in world space first. Assigning parent keeps the world position, so the
            // offsets above stay exact.
            icon.parent = playerHpBar;
            powerPos += 0.6f;
        }
    }

    /// <summary>
    /// The sign-in bubble shows when that setting is 0. Then save slots 1 to 3 are checked, and the
    /// share bubble shows only when at least one slot is active and DataManager.update is false.
    /// </summary>
    internal void ShowMessageBubble() {
        if (DataManager.settings["facebook"] == 0 && PrefabManager.instance.facebookSignIn != null) GameManager.SetLayer(PrefabManager.instance.facebookSignIn.transform, 25);     // show facebook connect message when using new device

        bool newGame = true;        // is first game
        Dictionary<string, List<int>> saves;
        for (int slot = 1; slot < 4; slot++) {
            saves = DataManager.instance.GetSaveTable(slot);    // get save slot
            // A nonzero first value under "active" marks a used slot, and one is enough to stop
            // the search.
            if (saves["active"][0] != 0) {          // save exists
                newGame = false;
                break;
            }
        }

        if (DataManager.update == false && newGame == false && PrefabManager.instance.facebookShare != null) GameManager.SetLayer(PrefabManager.instance.facebookShare, 25);               // show share message when game updated to new version
    }

    internal void ShowUpdateMessageBubble() {
        // show new game version avaliable message
        if (PrefabManager.instance.newVersion != null && PrefabManager.instance.newVersion.gameObject.layer != 25) {
            // If the share bubble is visible it is hidden first, so the two bubbles are never
            // shown together.
            if (PrefabManager.instance.facebookShare != null && PrefabManager.instance.facebookShare.gameObject.layer == 25) GameManager.SetLayer(PrefabManager.instance.facebookShare, 1);
            GameManager.SetLayer(PrefabManager.instance.newVersion, 25);
        }
    }

    /// <summary>
    /// Acts only while the map shop button is visible and sale is above 0.
    /// </summary>
    internal void ShowSaleIcons() {
        if (PrefabManager.instance.mapShopButton.gameObject.layer == 25 && SManager.sale > 0) {
            if (PrefabManager.instance.saleButtonIcon != null) PrefabManager.instance.saleButtonIcon.gameObject.SetActive(true);     // show map sale item
            if (PrefabManager.instance.saleIcon != null) PrefabManager.instance.saleIcon.gameObject.layer = 25;                      // show sale banner in top left corner

            for (int i = 0; i < sItemList.Count; i++) {                                     // sell items for coins (not berry)
                if (sItemList[i].sCat == Scat.i) {
                    // A sale value of 6 marks every item. Otherwise sale is a 1-based position in
                    // SManager.sList, so sale 2 marks the item whose objectType sits at index 1.
                    if (SManager.sale == 6 || GameManager.IndexOfInt(SManager.sList, (int)sItemList[i].objectType) + 1 == SManager.sale) {                    // sale item
                        if (sItemList[i].saleIcon != null) sItemList[i].saleIcon.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// CancelInvoke and StopAllCoroutines act only on each button's own component, so this stops
    /// the delayed hide/show work of both button tables without touching other objects.
    /// </summary>
    void StopAllButtonInvokes() {       // invokes and coroutines used to hide and show stuff
        // select lvl
        foreach (KeyValuePair<int, ButtonController> i in selectedUnitButtonTable) {
            i.Value.CancelInvoke();
            i.Value.StopAllCoroutines();
        }

        // level
        foreach (KeyValuePair<int, ButtonController> i in selectedActionButtonTable) {
            i.Value.CancelInvoke();
            i.Value.StopAllCoroutines();
        }
    }

    void PrepareSettingsWindow() {
        // Setting color through material gives each text its own material instance.
        PrefabManager.instance.settingsTitle.transform.GetComponent<Renderer>().material.color = colorBrown;
        PrefabManager.instance.settingsText.transform.GetComponent<Renderer>().material.color = colorMilk;
    }

    #region GUI IN GENERAL
    /// <summary>
    /// Builds the selection-screen header in a fresh container at topBarPos under this GUI: a back
    /// button, a stage label ("Survival" for level 0) and the level name.
    /// </summary>
    void CreateSelectTopBar() {
        topBarContainer = new GameObject("TopBarContainer").transform;      // body container
        topBarContainer.position = topBarPos;
        topBarContainer.parent = thisTransform;

        selectTopBar = Instantiate(PrefabManager.instance.topBar, PrefabManager.instance.topBar.position, Quaternion.identity) as Transform;
        selectTopBar.parent = topBarContainer;

        // back button
        selectBackButton = CreateGuiButton(buttonTypes.selectBack, String.Empty, selectBackButtonPos, selectTopBar);
        // Shifts right by half the button's x scale, so selectBackButtonPos acts as the button's
        // left edge.
        selectBackButton.position = new Vector3(selectBackButton.position.x + (selectBackButton.localScale.x * 0.5f), selectBackButton.position.y, selectBackButton.position.z);

        // level number
        Transform levelNumberText = (Instantiate(PrefabManager.instance.fontBold.transform, new Vector2(selectBackButton.position.x + 0.45f, selectBackButton.position.y), Quaternion.identity) as Transform);
        levelNumberText.localScale = new Vector3(0.9f, 1, 1);
        levelNumberText.parent = selectTopBar; ;
        TextMesh levelNumberTextMesh = levelNumberText.GetComponent<TextMesh>();
        levelNumberTextMesh.text = TextManager.GetText("stage");         // LEVEL

        if (GameManager.level == 0) levelNumberTextMesh.text = "Survival";
        else levelNumberTextMesh.text = TextManager.GetText("stage") + " " + GameManager.level;      // LEVEL + X

        levelNumberTextMesh.anchor = TextAnchor.MiddleLeft;
        // Size is 0.15 + 0.03 × cameraHOffset, clamped to 0.15–0.19. An offset of 1 gives 0.18,
        // and an offset of 2 gives 0.21, clamped to 0.19.
        levelNumberTextMesh.characterSize = Mathf.Clamp(0.15f + (cameraHOffset * 0.03f), 0.15f, 0.19f);
        levelNumberTextMesh.GetComponent<Renderer>().material.color = colorBrownDark;

        // level name
        Transform levelNameText = (Instantiate(PrefabManager.instance.fontTitle.transform, new Vector2(borderRight - 0.15f, selectBackButton.position.y), Quaternion.identity) as Transform);
        levelNameText.localScale = new Vector3(0.9f, 1, 1);
        levelNameText.parent = selectTopBar;
        TextMesh levelNameTextMesh = levelNameText.GetComponent<TextMesh>();
        levelNameTextMesh.text = DataManager.GetLevelName(GameManager.level);
        levelNameTextMesh.anchor = TextAnchor.MiddleRight;
        // An offset of 0 gives 0.12, raised to the 0.13 floor, and an offset of 1 gives 0.15. The
        // upper limit is 0.155.
        levelNameTextMesh.characterSize = Mathf.Clamp(0.12f + (cameraHOffset * 0.03f), 0.13f, 0.155f);
        levelNameTextMesh.GetComponent<Renderer>().material.color = new Color(0.9f, 1.0f, 0.6f, 0.75f);
    }

    void CreateSelectBottomBar() {
        // body container
        bottomBarContainer = new GameObject("BottomBarContainer").transform;
        bottomBarContainer.position = bottomBarPos;
        bottomBarContainer.parent = thisTransform;
        selectBottomBar = Instantiate(PrefabManager.instance.bottomBar, PrefabManager.instance.bottomBar.position, Quaternion.identity) as Transform;
        selectBottomBar.parent = bottomBarContainer;

        // continue button
        selectContinueButton = CreateGuiButton(buttonTypes.selectContinue, TextManager.GetText("next"), selectContinueButtonPos, selectBottomBar);
        // Shifts left by half the x scale, so selectContinueButtonPos acts as the button's right
        // edge.
        selectContinueButton.position = new Vector3(selectContinueButton.position.x - (selectContinueButton.localScale.x * 0.5f), selectContinueButton.position.y, selectContinueButton.position.z);
    }

    /// <summary>
    /// Creation order matters: the HP bar comes before power-up icons, the action bar before the
    /// consume buttons, and the timers before the camera button, whose height depends on them. The
    /// timer is built for levels above 3 except 6, the endless timer for 0, consume buttons for all
    /// but 1, and the camera for 0 and above 13.
    /// </summary>
    void CreateLevelTopBar() {
        // body container
        topBarContainer = new GameObject("TopBarContainer").transform;
        topBarContainer.position = topBarPos;
        topBarContainer.parent = thisTransform;
        levelTopBar = Instantiate(PrefabManager.instance.topBar, PrefabManager.instance.topBar.position, Quaternion.identity) as Transform;
        levelTopBar.parent = topBarContainer;
        levelTopBarAnim = levelTopBar.GetComponent<Animation>();

        CreatePlayerHpBar();
        CreatePauseButton();

        CreateActionBar();          // power-ups + victory skull
        if (GameManager.level > 3 && GameManager.level != 6) CreateTimer();
        if (GameManager.level == 0) CreateEndlessTimer();        // endless
        if (GameManager.level != 1) CreateConsumeButtons();         // consume buttons (melon milk, mushroom stew)
        if (GameManager.level == 0 || GameManager.level > 13) CreateCameraButton();

        // free victory button
        if (Loader.debugMode && PrefabManager.instance.victoryButton != null) {
            // In debug mode the existing victory button is moved under the top bar and enabled.
            // Otherwise it is hidden and disabled.
            PrefabManager.instance.victoryButton.transform.parent = levelTopBar;
            GameManager.SetLayer(PrefabManager.instance.victoryButton.transform, 25);
            PrefabManager.instance.victoryButton.buttonActive = true;
        }
        else if (PrefabManager.instance.victoryButton != null) {
            GameManager.SetLayer(PrefabManager.instance.victoryButton.transform, 1);
            PrefabManager.instance.victoryButton.buttonActive = false;
        }
    }

    /// <summary>
    /// The level bottom bar holds the unit bar. Its Animation is cached for the show animation in
    /// LevelUIRoutine2.
    /// </summary>
    void CreateLevelBottomBar() {
        bottomBarContainer = new GameObject("BottomBarContainer").transform;
        bottomBarContainer.position = bottomBarPos;
        bottomBarContainer.parent = thisTransform;
        levelBottomBar = Instantiate(PrefabManager.instance.bottomBar, PrefabManager.instance.bottomBar.position, Quaternion.identity) as Transform;
        levelBottomBar.parent = bottomBarContainer;
        levelBottomBarAnim = levelBottomBar.GetComponent<Animation>();

        CreateUnitBar();            // unit bar icons
    }

    /// <summary>
    /// Checks every 0.5 s until the game finishes or the tooltip is destroyed. Once the player's x
    /// passes the last tree's x minus 0.10, the text changes once and the coroutine ends.
    /// </summary>
    IEnumerator SetTooltipObjectiveMessage() {
        int lastTree = 0;
        while (GameManager.instance.gameState != gameStates.finished && tooltipObjective != null) {
            lastTree = GameManager.instance.levelTreeList.Count - 1;
            if (lastTree < 0) lastTree = 0;
            if (PlayerController.instance.thisTransform.position.x > GameManager.instance.levelTreeList[lastTree].position.x - 0.10f) {
                tooltipObjective.text = "Tap animals to dispatch them.\nTap 'Coconut Boost' for extra damage.";
                yield break;
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    // scene gui creation
    void CreateCameraButton() {
        // Starts 0.22 above the top bar and drops 0.52 with a timer or 0.61 with the endless
        // timer. With the bar at y 4 that gives 4.22, 3.70 or 3.61.
        float cameraButtonHeight = levelTopBar.position.y + 0.22f;

        if (timer != null) cameraButtonHeight -= 0.52f;
        else if (endlessTimer != null) cameraButtonHeight -= 0.61f;

        cameraButton = Instantiate(PrefabManager.instance.cameraButton, new Vector2(cameraButtonPos.x, cameraButtonHeight), Quaternion.identity) as Transform;
        cameraButton.parent = levelTopBar;
    }

    /// <summary>
    /// Needs actionBar. Each button sits 1.34 below the bar and steps left: the melon button goes
    /// at x − 0.65, and the mushroom button goes at x − 1.98 after a melon button, otherwise at x −
    /// 0.65.
    /// </summary>
    void CreateConsumeButtons() {
        if (actionBar != null) {
            ButtonController cb = null;
            int itemIndex;
            int itemAmount;
            float buttonOffsetX = 0.65f;

            if (PrefabManager.instance.consumeMelonButton != null) {
                itemIndex = GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryMelon);
                // The length and null checks skip an item whose index has no inventory record.
                if (DataManager.inventoryData.Length > itemIndex && DataManager.inventoryData[itemIndex] != null) {
                    itemAmount = DataManager.inventoryData[itemIndex]["amount"];

                    if (itemAmount > 0) {
                        // The count is written on the prefab before cloning, so the clone inherits
                        // it. The display is clamped to 99: an amount of 150 shows 99 while
                        // consumeAmount keeps 150.
                        if (PrefabManager.instance.consumeMelonButton.textMesh != null) PrefabManager.instance.consumeMelonButton.textMesh.text = Mathf.Clamp(itemAmount, 0, 99).ToString();
                        cb = (ButtonController)Instantiate(PrefabManager.instance.consumeMelonButton, new Vector3(actionBar.position.x - buttonOffsetX, actionBar.position.y - 1.34f, actionBar.position.z), Quaternion.identity);
                        cb.transform.parent = actionBar;
                        cb.consumeAmount = itemAmount;
                        cb.consumeIndex = itemIndex;
                        consumeButtons.Add(cb);
                        buttonOffsetX += 1.33f;

                        //  1 = 0.65    2 = 1.98    3 = 3.31
                    }
                }
            }

            if (PrefabManager.instance.consumeMushroomButton != null) {
                itemIndex = GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryMushroom);
                if (DataManager.inventoryData.Length > itemIndex && DataManager.inventoryData[itemIndex] != null) {
                    itemAmount = DataManager.inventoryData[itemIndex]["amount"];

                    if (itemAmount > 0) {
                        if (PrefabManager.instance.consumeMushroomButton.textMesh != null) PrefabManager.instance.consumeMushroomButton.textMesh.text = Mathf.Clamp(itemAmount, 0, 99).ToString();
                        cb = (ButtonController)Instantiate(PrefabManager.instance.consumeMushroomButton, new Vector3(actionBar.position.x - buttonOffsetX, actionBar.position.y - 1.34f, actionBar.position.z), Quaternion.identity);
                        cb.transform.parent = actionBar;
                        cb.consumeAmount = itemAmount;
                        cb.consumeIndex = itemIndex;
                        consumeButtons.Add(cb);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the HP bar under the top bar and caches digit meshes. foodNumber[d, k] holds the mesh
    /// for digit k at position d, with Number1 stored at index 3 down to Number4 at index 0. Each
    /// position has ten meshes, for digits 0–9.
    /// </summary>
    void CreatePlayerHpBar() {
        playerHpBar = Instantiate(PrefabManager.instance.playerHpBar, new Vector2(playerHpBarPos.x, levelTopBar.position.y + playerHpBarPos.y), Quaternion.identity) as Transform;
        playerHpBar.parent = levelTopBar;

        // The frame's Animation is cached for the food effect. Transform.Find returns null if the
        // child path is missing.
        foodHpBarEffectAnim = playerHpBar.Find("UIPlayerHpBarFrameMesh").GetComponent<Animation>();

        // food amount
        for (int k = 0; k < 10; k++) foodNumber[3, k] = playerHpBar.Find("FoodAmount/Number1/UIFoodNumber" + k + "Mesh");
        for (int k = 0; k < 10; k++) foodNumber[2, k] = playerHpBar.Find("FoodAmount/Number2/UIFoodNumber" + k + "Mesh");
        for (int k = 0; k < 10; k++) foodNumber[1, k] = playerHpBar.Find("FoodAmount/Number3/UIFoodNumber" + k + "Mesh");
        for (int k = 0; k < 10; k++) foodNumber[0, k] = playerHpBar.Find("FoodAmount/Number4/UIFoodNumber" + k + "Mesh");

        // food limit amount
        for (int k = 0; k < 10; k++) foodLimitNumber[3, k] = playerHpBar.Find("FoodLimitAmount/Number1/UIFoodNumber" + k + "Mesh");                        // number 1
        for (int k = 0; k < 10; k++) foodLimitNumber[2, k] = playerHpBar.Find("FoodLimitAmount/Number2/UIFoodNumber" + k + "Mesh");                        // number 2
        for (int k = 0; k < 10; k++) foodLimitNumber[1, k] = playerHpBar.Find("FoodLimitAmount/Number3/UIFoodNumber" + k + "Mesh");                        // number 3
        for (int k = 0; k < 10; k++) foodLimitNumber[0, k] = playerHpBar.Find("FoodLimitAmount/Number4/UIFoodNumber" + k + "Mesh");                        // number 4
    }

    /// <summary>
    /// Reuses the single pause button from PrefabManager instead of cloning it, moving and
    /// reparenting it under the current top bar on each call.
    /// </summary>
    void CreatePauseButton() {
        levelPauseButton = PrefabManager.instance.pauseButton;
        levelPauseButton.thisTransform.position = new Vector2(pauseButtonPos.x, levelTopBar.position.y + pauseButtonPos.y);
        levelPauseButton.thisTransform.parent = levelTopBar;
        GameManager.SetLayer(PrefabManager.instance.pauseButton.thisTransform, 25);
    }
    #endregion

    /// <summary>
    /// Does nothing if the window is already in the requested state. Pausing sets timeScale to 0,
    /// which also freezes WaitForSeconds coroutines and InvokeRepeating calls in the level. The
    /// saved oldTimeScale is what gets restored.
    /// </summary>
    internal void TogglePauseWindow(bool state) {
        if (PrefabManager.instance.pauseWindow.gameObject.activeSelf != state) {
            PrefabManager.instance.pauseWindow.gameObject.SetActive(state);         // activate pause window

            if (state) {        // pause
                buttonLayer = (int)guiLayer.pauseMenuLevel;
                // This is a shared material, so the 0.5 fade reaches every renderer using it.
                PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade", 0.5f);        // fade scene out
                PrefabManager.instance.fadeScreen.gameObject.layer = 25;

                AudioManager.instance.MuteMusic(true);
                AudioManager.instance.MuteLoopingSound(true);
                AudioManager.instance.MuteSfx(true);

                oldTimeScale = Time.timeScale;
                Time.timeScale = 0.0f;
            }
            else {        // unpause
                Time.timeScale = 1.0f;
                AudioManager.instance.MuteMusic(false);
                AudioManager.instance.MuteLoopingSound(false);
                AudioManager.instance.MuteSfx(false);

                PrefabManager.instance.fadeScreen.gameObject.layer = 1;
                PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade", 0.0f);        // unfade scene

                // Button input returns to the normal button layer before the saved time scale
                // resumes play.
                buttonLayer = GameManager.layerButtons;
                Time.timeScale = oldTimeScale;    // old time scale value
            }
        }
    }    
}
