/*
 * Builds and drives the level's top-bar timers and runs the defeat sequence for the GUI.
 * CreateTimer or CreateEndlessTimer builds the display, then RunTimer or RunEndlessTimer ticks it
 * once a second through InvokeRepeating while the game state is running. The endless clock and the
 * jack counter share one method: per digit slot, they hold ten digit meshes and track the digit
 * now shown, so only changed digits swap layers. DefeatUI writes the level results into
 * DataManager, saves them and reveals the defeat window step by step. When a survival run found
 * new items, it hands over to ShowInventoryTooltip.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public partial class GuiManager : MonoBehaviour {

    /// <summary>
    /// Undoes what a shown tooltip changed: the tooltip parent's position, the window offset, the
    /// text alignment and the mesh and hand-gesture scales. The scale and layer resets run even
    /// when tooltipShowing is false, so this can be called at any time to put the tooltip pieces
    /// back on layer 1.
    /// </summary>
    internal void HideTooltip() {
        if (tooltipShowing) {
            // Stops a pending ShowTooltip coroutine so it cannot bring the tooltip back after it
            // has been hidden.
            StopCoroutine("ShowTooltip");
            GameManager.SetLayer(PrefabManager.instance.tooltipWindow.parent, 1);
            // The map menu parks the tooltip parent at a different resting position from the other
            // scenes.
            if (GameManager.instance.gameScene == gameScenes.mapMenu) {
                PrefabManager.instance.tooltipWindow.parent.position = new Vector3(0.2f, 0.5f, -1.5f);
            } else {
                PrefabManager.instance.tooltipWindow.parent.position = new Vector3(0f, 0f, -1.5f);
            }
            PrefabManager.instance.tooltipWindow.localPosition = new Vector3(0f, 0f, -0.1f);
            PrefabManager.instance.tooltipText.alignment = TextAlignment.Center;
            tooltipShowing = false;
        }
        // Puts the window mesh back to its 1.2 by 1.2 base scale only when it differs, so scaled
        // tooltips do not carry their size into the next one.
        if (PrefabManager.instance.tooltipWindowMesh.localScale.x != 1.2f || PrefabManager.instance.tooltipWindowMesh.localScale.y != 1.2f) {
            PrefabManager.instance.tooltipWindowMesh.localScale = new Vector3(1.2f, 1.2f, 1f);
        }

        if (PrefabManager.instance.tooltipArrow != null ) {
            GameManager.SetLayer(PrefabManager.instance.tooltipArrow, 1);
        }

        if (PrefabManager.instance.tooltipHandGesture != null ) {
            GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 1);
            PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Stop();
            PrefabManager.instance.tooltipHandGesture.localPosition = new Vector3(0f, 0f, 0f);
            if (PrefabManager.instance.tooltipHandGesture.localScale.x != 1f) {
                PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(1f, 1f, 1f);
            }
        }

        // Gives back the level pause button once the tooltip is gone.
        if (GameManager.instance.gameScene == gameScenes.level && levelPauseButton != null) {
            levelPauseButton.buttonActive = true;
        }
    }

    /// <summary>
    /// Spawns the level timer under the top bar and marks spawn-list events along its length. Both
    /// materials are switched to the opaque GUI material.
    /// </summary>
    private void CreateTimer() {

        // The timer sits at timerPos.x, and its height follows the top bar's y plus timerPos.y,
        // lowered by 0.015.
        levelTimer = Instantiate(PrefabManager.instance.levelTimer, new Vector2(timerPos.x, levelTopBar.position.y + (timerPos.y - 0.015f)), Quaternion.identity) as Transform;
        levelTimer.parent = levelTopBar;
        timer = levelTimer.Find("UITimerMesh/Timer").transform;

        levelTimerAnim = timer.parent.GetComponent<Animation>();
        timer.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.guiMaterialOpaque;
        levelTimer.Find("UITimerMesh/TimerBG").GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.guiMaterialOpaque;

        int totalTimer = 0;
        // Length / 2 is the row count when each spawn row holds two columns; column 0 adds to a
        // running time total.
        for (int i = 0; i < GameManager.instance.currentSpawnList.Length / 2; i++) {
            totalTimer += GameManager.instance.currentSpawnList[i, 0];
            if (GameManager.instance.currentSpawnList[i, 1] < 0) {
                // Icons mark spawn entries whose second column is negative, placed at the share of
                // levelTotalTime reached so far.
                Transform eventIcon = Instantiate(PrefabManager.instance.timerIcon, new Vector3(levelTimer.position.x + (timer.localScale.x * 0.5f - (timer.localScale.x) * (totalTimer / GameManager.instance.levelTotalTime)), levelTimer.position.y + 0.015f, levelTimer.position.z), Quaternion.identity) as Transform;
                eventIcon.parent = levelTimer;
                // Icons go straight to layer 25, the layer used in this file for shown elements.
                eventIcon.gameObject.layer = 25;
                timerEventIcons.Add(eventIcon);
            }
        }
    }

    /// <summary>
    /// Spawns the endless clock and caches every digit mesh so later updates only switch layers.
    /// Both endlessNumber and jackNumber are indexed as [slot, digit], with digits 0 to 9.
    /// </summary>
    private void CreateEndlessTimer() {

        Transform texts = Instantiate(PrefabManager.instance.endlessTimer, new Vector2(timerPos.x, levelTopBar.position.y + (timerPos.y - 0.05f)), Quaternion.identity) as Transform;
        endlessTimer = texts.Find("UIEndlessTimerMesh").transform;

        endlessTimer.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.guiMaterialOpaque;

        texts.parent = levelTopBar;

        // Child NumberN fills slot N: slots 5 and 4 are seconds, 3 and 2 are minutes, 1 and 0 are
        // hours, with the ones digit in the higher slot.
        for (int i = 0; i < 10; i++) {
            endlessNumber[5, i] = texts.Find("Number5/UIFoodNumber" + i + "Mesh");
        }
        for (int i = 0; i < 10; i++) {
            endlessNumber[4, i] = texts.Find("Number4/UIFoodNumber" + i + "Mesh");
        }
        for (int i = 0; i < 10; i++) {
            endlessNumber[3, i] = texts.Find("Number3/UIFoodNumber" + i + "Mesh");
        }
        for (int i = 0; i < 10; i++) {
            endlessNumber[2, i] = texts.Find("Number2/UIFoodNumber" + i + "Mesh");
        }
        for (int i = 0; i < 10; i++) {
            endlessNumber[1, i] = texts.Find("Number1/UIFoodNumber" + i + "Mesh");
        }
        for (int i = 0; i < 10; i++) {
            endlessNumber[0, i] = texts.Find("Number0/UIFoodNumber" + i + "Mesh");
        }

        // Jack children are filled in reverse: Jack0 fills slot 3, the slot SetJackNumber always
        // updates, and Jack3 fills slot 0.
        for (int i = 0; i < 10; i++) {
            jackNumber[3, i] = texts.Find("Jack0/UIFoodNumber" + i + "Mesh");
        }
        for (int i = 0; i < 10; i++) {
            jackNumber[2, i] = texts.Find("Jack1/UIFoodNumber" + i + "Mesh");
        }
        for (int i = 0; i < 10; i++) {
            jackNumber[1, i] = texts.Find("Jack2/UIFoodNumber" + i + "Mesh");
        }
        for (int i = 0; i < 10; i++) {
            jackNumber[0, i] = texts.Find("Jack3/UIFoodNumber" + i + "Mesh");
        }

    }

    /// <summary>
    /// Freezes the timer animation at speed 0 so RunTime can drive it by hand through
    /// normalizedTime. The first tick comes after one second, then one tick every second.
    /// </summary>
    private void RunTimer() {
        GameManager.instance.levelTime = 0;
        levelTimerAnim["idle"].speed = 0;
        InvokeRepeating("RunTime", 1f, 1f);
    }

    /// <summary>
    /// Shows the share of level time elapsed, then adds one second. The value shown lags by one
    /// tick, so with levelTotalTime 120 the bar shows 0.5 on the tick that moves levelTime from 60
    /// to 61.
    /// </summary>
    public void RunTime() {
        if (GameManager.instance.gameState == gameStates.running && GameManager.instance.levelTime < GameManager.instance.levelTotalTime) {
            levelTimerAnim["idle"].normalizedTime = Mathf.Clamp(GameManager.instance.levelTime / GameManager.instance.levelTotalTime, 0, 1f);
            levelTimerAnim.Play("idle");
            GameManager.instance.levelTime += 1f;
        } else {
            // The repeat is cancelled for good once the game leaves the running state or time runs
            // out; nothing here starts it again.
            CancelInvoke("RunTime");
        }
    }

    /// <summary>
    /// Resets both counters, then ticks RunEndlessTime every second after a one-second delay.
    /// </summary>
    private void RunEndlessTimer() {
        GameManager.instance.endlessTimer = 0;
        GameManager.instance.levelTime = 0f;
        InvokeRepeating("RunEndlessTime", 1f, 1f);
    }

    public void RunEndlessTime() {
        if (GameManager.instance.gameState == gameStates.running) {
            GameManager.instance.endlessTimer += 1;
            GameManager.instance.levelTime += 1f;
            // endlessTimer counts whole seconds; past 99 hours the display stops updating, though
            // the count keeps rising.
            endlessTimeSpan = new TimeSpan(0, 0, GameManager.instance.endlessTimer);
            if (endlessTimeSpan.TotalHours < 99) {
                SetEndlessNumber(endlessTimeSpan);
            }
        } else {
            CancelInvoke("RunEndlessTime");
        }
    }

    /// <summary>
    /// Writes the hour, minute and second digits into endlessTimeArray and swaps only the meshes
    /// that changed. A tens digit is only touched once its unit is 10 or more, or once the ones
    /// slot shows a non-zero digit.
    /// </summary>
    private void SetEndlessNumber(TimeSpan time) {

        // At 59 seconds slot 5 holds 9, so at 60 this branch still runs and writes 0 into both
        // slots; at 61 slot 5 is 0 again, so only slot 5 is set to 1.
        if (time.Seconds >= 10 || endlessTimeArray[5] != 0) {
            endlessTimeArray[5] = GetDigit(time.Seconds, 1);
            ChangeEndlessNumber(5);
            endlessTimeArray[4] = GetDigit(time.Seconds, 2);
            ChangeEndlessNumber(4);
        } else {
            endlessTimeArray[5] = time.Seconds;
            ChangeEndlessNumber(5);
        }

        if (time.Minutes >= 10 || endlessTimeArray[3] != 0) {
            endlessTimeArray[3] = GetDigit(time.Minutes, 1);
            ChangeEndlessNumber(3);
            endlessTimeArray[2] = GetDigit(time.Minutes, 2);
            ChangeEndlessNumber(2);
        } else if (time.Minutes > 0) {
            endlessTimeArray[3] = time.Minutes;
            ChangeEndlessNumber(3);
        }

        // TotalHours is used rather than Hours, so a day or more keeps counting up toward 99
        // instead of wrapping.
        if (time.TotalHours >= 10 || endlessTimeArray[1] != 0) {
            endlessTimeArray[1] = GetDigit((int)time.TotalHours, 1);
            ChangeEndlessNumber(1);
            endlessTimeArray[0] = GetDigit((int)time.TotalHours, 2);
            ChangeEndlessNumber(0);
        } else if (time.TotalHours >= 1) {
            endlessTimeArray[1] = (int)time.TotalHours;
            ChangeEndlessNumber(1);
        }
    }
    /// <summary>
    /// Moves the previously shown digit of a slot to layer 1 and the new one to 25, then records
    /// the new digit. An unchanged digit costs nothing.
    /// </summary>
    private void ChangeEndlessNumber(int digitSlot) {
        if (endlessTimeArray[digitSlot] != oldEndlessTimeArray[digitSlot]) {
            endlessNumber[digitSlot, oldEndlessTimeArray[digitSlot]].gameObject.layer = 1;
            endlessNumber[digitSlot, endlessTimeArray[digitSlot]].gameObject.layer = 25;

            oldEndlessTimeArray[digitSlot] = endlessTimeArray[digitSlot];
        }
    }

    /// <summary>
    /// digit 1 is the ones place and digit 2 the tens: GetDigit(47, 1) is 47 % 10 = 7, and
    /// GetDigit(47, 2) is 4 % 10 = 4.
    /// </summary>
    private static int GetDigit(int number, int digit) {
        return (number / (int)Math.Pow(10, digit - 1)) % 10;
    }

    /// <summary>
    /// Shows amounts below 9999 on the four jack slots; larger amounts leave the counter as it was.
    /// Slot 3 is always updated, and slots 2, 1 and 0 appear from 10, 100 and 1000 up.
    /// </summary>
    internal void SetJackNumber(int  amount) {
        if (amount < 9999) {
            jackArray = ToDigitArray(amount, 4);
            ChangeJackNumber(3);

            if (amount >= 10) {
                ChangeJackNumber(2);
            } else if (jackNumber[2, oldJackArray[2]].gameObject.layer != 1) {
                jackNumber[2, oldJackArray[2]].gameObject.layer = 1;
                oldJackArray[2] = 0;
            }

            if (amount >= 100) {
                ChangeJackNumber(1);
            } else if (jackNumber[1, oldJackArray[1]].gameObject.layer != 1) {
                jackNumber[1, oldJackArray[1]].gameObject.layer = 1;
                oldJackArray[1] = 0;
            }

            if (amount >= 1000) {
                ChangeJackNumber(0);
            } else if (jackNumber[0, oldJackArray[0]].gameObject.layer != 1) {
                jackNumber[0, oldJackArray[0]].gameObject.layer = 1;
                oldJackArray[0] = 0;
            }
        }
    }
    /// <summary>
    /// Swaps a slot's digit mesh and replays the animation on that slot's parent. The length check
    /// skips slots that ToDigitArray did not fill.
    /// </summary>
    private void ChangeJackNumber(int digitSlot) {
        if (jackArray.Length > digitSlot) {
            // A recorded 0 forces the swap even when the digit is unchanged, so a slot reset to 0
            // by SetJackNumber is shown again on its next use; old and new both being 0 hides and
            // then re-shows the same mesh.
            if (jackArray[digitSlot] != oldJackArray[digitSlot] || oldJackArray[digitSlot] == 0) {
                jackNumber[digitSlot, oldJackArray[digitSlot]].gameObject.layer = 1;
                jackNumber[digitSlot, jackArray[digitSlot]].gameObject.layer = 25;

                oldJackArray[digitSlot] = jackArray[digitSlot];
                jackNumber[digitSlot, 0].parent.GetComponent<Animation>().Play();
            }
        }
    }

    /// <summary>
    /// Selects a save slot and resets the per-session map and level flags before clearing the
    /// loaded data. It then closes the slot window if needed and loads the map menu.
    /// </summary>
    internal IEnumerator SetSaveSlot(int slot) {
        DataManager.saveSlot = slot;
        DataManager.oldMapPos = new Vector3(0f, 0f, 0f);
        DataManager.lastLevelVictory = true;
        DataManager.playedALevel = false;
        DataManager.playedALevelNum = 0;
        DataManager.instance.ClearData();

        // The window is only toggled when it sits below y 10, and the scene load waits for that
        // toggle to finish.
        if (PrefabManager.instance.saveSlotWindow.position.y < 10f) {
            yield return StartCoroutine(ToggleSmallWindow(PrefabManager.instance.saveSlotWindow));
        }

        // The scene load runs as a coroutine on GameManager rather than on this object.
        GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("MapMenu"));
    }

    /// <summary>
    /// Cancels the six pending tooltip invokes on GameManager so none fires after the level ends.
    /// Then it hides the tooltip and moves every banner, notification, trunk and fight tooltip and
    /// the victory button to layer 1.
    /// </summary>
    private void HideElements() {

        GameManager.instance.CancelInvoke("TooltipNotifLeft");
        GameManager.instance.CancelInvoke("TooltipNotifRight");
        GameManager.instance.CancelInvoke("TooltipTrunkLeft");
        GameManager.instance.CancelInvoke("TooltipTrunkRight");
        GameManager.instance.CancelInvoke("TooltipFightLeft");
        GameManager.instance.CancelInvoke("TooltipFightRight");

        HideTooltip();

        GameManager.SetLayer(PrefabManager.instance.manyApproaching.transform, 1);
        GameManager.SetLayer(PrefabManager.instance.finalWave.transform, 1);
        GameManager.SetLayer(PrefabManager.instance.finishIt.transform, 1);
        GameManager.SetLayer(PrefabManager.instance.watchOut.transform, 1);
        GameManager.SetLayer(PrefabManager.instance.tooltipNotifLeft, 1);
        GameManager.SetLayer(PrefabManager.instance.tooltipNotifRight, 1);
        GameManager.SetLayer(PrefabManager.instance.tooltipTrunkLeft, 1);
        GameManager.SetLayer(PrefabManager.instance.tooltipTrunkRight, 1);
        GameManager.SetLayer(PrefabManager.instance.tooltipFightLeft, 1);
        GameManager.SetLayer(PrefabManager.instance.tooltipFightRight, 1);
        GameManager.SetLayer(PrefabManager.instance.victoryButton.transform, 1);
    }

    /// <summary>
    /// Stops the fade-timer animation on every inactive unit and action button, so none keeps
    /// animating on the defeat screen.
    /// </summary>
    private void StopFadeTimerButtons() {
        foreach (KeyValuePair<int, ButtonController> button in selectedUnitButtonTable) {
            if (!button.Value.buttonActive && button.Value.fadeTimerAnim != null) {
                button.Value.fadeTimerAnim.Stop();
            }
        }

        foreach (KeyValuePair<int, ButtonController> button in selectedActionButtonTable) {
            if (!button.Value.buttonActive && button.Value.fadeTimerAnim != null) {
                button.Value.fadeTimerAnim.Stop();
            }
        }
    }

    /// <summary>
    /// Runs the defeat sequence as one coroutine: it settles game state and saved data, freezes the
    /// scene, hides the level bars, fades and then reveals the results window line by line. The
    /// order matters, because data is saved before the first wait and GameManager coroutines are
    /// stopped twice along the way.
    /// </summary>
    internal IEnumerator DefeatUI() {
        // Raises the button layer to 26, the layer the defeat window's parent and the game-over
        // buttons are given below.
        buttonLayer = 26; 

        DataManager.lastLevelVictory = false;
        DataManager.playedALevel = true;

        GameManager.instance.StopCoroutine("BalanceSpawnCheck");
        GameManager.instance.gameState = gameStates.finished;
        HideElements(); 
        StopAllButtonInvokes();
        StopFadeTimerButtons();

        bool endlessHighscore = false; 

        // Swaps the in-level touch handlers for the plain DetectTouch coroutine used on the
        // results screen.
        StopCoroutine("DetectTouchLevelSwipe");
        StopCoroutine("DetectTouchLevel");
        StartCoroutine("DetectTouch");

        if (PrefabManager.instance.tooltipArrow != null && PrefabManager.instance.tooltipArrow.gameObject.layer != 1) {
            GameManager.SetLayer(PrefabManager.instance.tooltipArrow, 1);
        }

        DataManager.acornAC += GameManager.instance.acornLevelCollected;
        DataManager.enemiesKilled += GameManager.instance.enemiesKilled;
        DataManager.levelDataList[GameManager.level]["defeat"] += 1;
        // Level 0 is the endless mode: it counts as a victory, marks the level done at 100
        // percent, adds to its kill total and keeps the longest survival time as the high score.
        if (GameManager.level == 0) { // endless
            DataManager.levelDataList[0]["leaf"] += GameManager.instance.leafLevelCollected;
            DataManager.levelDataList[0]["percent"] = 100;
            DataManager.lastLevelVictory = true;
            DataManager.playedALevelNum += 1;
            if (GameManager.instance.endlessTimer > DataManager.endlessTimeScore) {
                DataManager.endlessTimeScore = GameManager.instance.endlessTimer;
                endlessHighscore = true;
            }
            DataManager.levelDataList[0]["status"] = 1;
            DataManager.levelDataList[0]["killed"] += GameManager.instance.enemiesKilled;

            // Adds collected survival items to the inventory; an item never bought and never shown
            // in a tooltip is queued for ShowInventoryTooltip. The length checks skip indexes
            // missing from any of the arrays.
            for (int i = 0; i < DataManager.inventoryList.Length; i++) {
                if (GameManager.instance.survivalItemCollect.Length > i && GameManager.instance.survivalItemCollect[i] > 0 && DataManager.inventoryData.Length > i) {
                    DataManager.inventoryData[i]["amount"] += GameManager.instance.survivalItemCollect[i];
                    if (DataManager.inventoryData[i]["buy"] == 0 && DataManager.inventoryTooltip.Length > i && DataManager.inventoryTooltip[i] == 0) {
                        inventoryToolTipShow.Add(DataManager.inventoryList[i]);
                    }
                }
            }
        } else if (DataManager.levelDataList[GameManager.level]["status"] == 0 && GameManager.instance.enemiesKilled > DataManager.levelDataList[GameManager.level]["killed"]) {
            DataManager.levelDataList[GameManager.level]["killed"] = GameManager.instance.enemiesKilled;
        }

        for (int i = 0; i < GameManager.instance.levelTreeList.Count; i++) {
            GameManager.instance.treeControllerTable[GameManager.instance.levelTreeList[i]].CancelInvoke();
        }

        AudioManager.instance.MuteLoopingSound(true);

        AudioManager.instance.PlayCollection(audioTypes.jackCheer);
        if (DataManager.settings["music"] == 1) {
            AudioManager.instance.StartCoroutine(AudioManager.instance.MusicFadeOut());
        }

        PlayerController.instance.movable = false;
        PlayerController.instance.xSpeed = 0f;
        // Freezing Z movement and rotation keeps the player in the play plane while it stands
        // still.
        PlayerController.instance.thisRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;

        // A player who is not dead stops its own coroutines and invokes, hides its bananas and
        // settles into hang on a rope or idle elsewhere.
        if (PlayerController.instance.actionState != NpcController.actionStates.dead) {
            PlayerController.instance.StopAllCoroutines();
            PlayerController.instance.CancelInvoke();

            if (PlayerController.instance.bananaController.Count > 0) {
                for (int i = 0; i < PlayerController.instance.bananaController.Count; i++) {
                    PlayerController.instance.bananaController[i].thisTransform.gameObject.layer = 1;
                }
            }

            if (PlayerController.instance.groundContact == PlayerController.groundContacts.rope) {
                PlayerController.instance.thisAnimation.CrossFade("hang", .2f);
            } else {
                PlayerController.instance.thisAnimation.CrossFade("idle", .2f);
            }
        }

        // Every unit runs away. Living enemies cheer, except a parachuting jack still above its
        // ground height, which is left to land.
        if (GameManager.instance.objectListTable.ContainsKey((int)objectKinds.unit)) {
            foreach (KeyValuePair<int, List<Transform>> objectListTypes in GameManager.instance.objectListTable[(int)objectKinds.unit]) {
                for (int i = 0; i < objectListTypes.Value.Count; i++) {
                    GameManager.instance.npcControllerTable[objectListTypes.Value[i]].NewActionState(NpcController.actionStates.runAway);
                }
            }
        }

        if (GameManager.instance.objectListTable.ContainsKey((int)objectKinds.enemy)) {
            foreach (KeyValuePair<int, List<Transform>> objectListTypes in GameManager.instance.objectListTable[(int)objectKinds.enemy]) {
                for (int i = 0; i < objectListTypes.Value.Count; i++) {
                    npcController = GameManager.instance.npcControllerTable[objectListTypes.Value[i]];
                    if (npcController.actionState != NpcController.actionStates.dead) {
                        if (npcController.objectType != objectTypes.jackParachute || npcController.thisTransform.position.y <= npcController.enemyController.thisGroundPosY) {
                            npcController.NewActionState(NpcController.actionStates.cheer);
                        }
                    }
                }
            }
        }

        // Results are saved before the first wait, so they are stored even if the coroutine stops
        // early.
        DataManager.instance.SaveData();

        yield return new WaitForSeconds(1f);

        if (levelBottomBar != null) {
            levelBottomBarAnim.Play("BottomBarHide");
        }
        if (levelTopBar != null) {
            levelTopBarAnim.Play("TopBarHide");
        }

        // After a three-second pause, GameManager coroutines are stopped; CustomUpdate is the only
        // one restarted.
        yield return new WaitForSeconds(2f);

        GameManager.instance.StopAllCoroutines();
        // Clearing bit 16 from the culling mask stops the camera drawing layer 16 from now on.
        CameraController.instance.thisCamera.cullingMask &= ~(1 << 16);

        GameManager.instance.StartCoroutine(GameManager.instance.CustomUpdate());

        AudioManager.instance.PlayCollection(audioTypes.defeat);
        yield return StartCoroutine(ToggleFadeScreen(true));

        PrefabManager.instance.jacksWhackedAmountText.text = "" + GameManager.instance.enemiesKilled;
        if (GameManager.level == 0) {
            PrefabManager.instance.acornAwardText.text = "" + GameManager.instance.leafLevelCollected;
        } else {
            PrefabManager.instance.collectedAmountText.text = "" + GameManager.instance.acornLevelCollected;
            PrefabManager.instance.acornAwardText.text = ""+ GameManager.instance.leafLevelAward;
        }
        // The award text moves 0.25 down from wherever it sits, so each call shifts it further.
        PrefabManager.instance.acornAwardText.transform.localPosition = new Vector3(PrefabManager.instance.acornAwardText.transform.localPosition.x, PrefabManager.instance.acornAwardText.transform.localPosition.y - 0.25f, PrefabManager.instance.acornAwardText.transform.localPosition.z);
        if (GameManager.level == 0) {
            // TimeSpan prints as hours, minutes and seconds; 3725 seconds shows as 01:02:05.
            PrefabManager.instance.timeAmountText.text = "" + new TimeSpan(0, 0, GameManager.instance.endlessTimer);
            if (endlessHighscore) {
                PrefabManager.instance.timeTitleText.text = TextManager.GetText("new highscore");
            }

            // Endless mode has one line fewer, so the kill count moves up to y -0.2, shifts 0.11
            // left and uses a smaller character size.
            PrefabManager.instance.jacksWhackedAmountText.transform.parent.localPosition = new Vector3(PrefabManager.instance.jacksWhackedAmountText.transform.parent.localPosition.x, -0.2f, PrefabManager.instance.jacksWhackedAmountText.transform.parent.localPosition.z);
            PrefabManager.instance.jacksWhackedAmountText.transform.localPosition = new Vector3(PrefabManager.instance.jacksWhackedAmountText.transform.localPosition.x - 0.11f, PrefabManager.instance.jacksWhackedAmountText.transform.localPosition.y, PrefabManager.instance.jacksWhackedAmountText.transform.localPosition.z);
            PrefabManager.instance.jacksWhackedAmountText.characterSize = 0.11f;
        }

        yield return new WaitForSeconds(.1f);
        PrefabManager.instance.defeatWindow.GetComponent<Animation>().Play("WindowPopUp");
        // The window goes to layer 25 and its parent to 26.
        GameManager.SetLayer(PrefabManager.instance.defeatWindow, 25);
        PrefabManager.instance.defeatWindow.parent.gameObject.layer = 26;

        yield return new WaitForSeconds(.5f);
        if (DataManager.settings["music"] == 1) {
            AudioManager.instance.StartMusic();
            AudioManager.instance.StartCoroutine(AudioManager.instance.MusicFadeIn());
        }

        // Result lines appear one by one with a collect sound each. skipAwardDisplay drops the 0.4
        // second gaps, but not the lines or the sounds.
        if (GameManager.level == 0) {
            GameManager.SetLayer(PrefabManager.instance.timeAmountText.transform.parent, 25);
            AudioManager.instance.PlayCollection(audioTypes.playerCollect);
            if (!skipAwardDisplay) {
                yield return new WaitForSeconds(.4f);
            }
            GameManager.SetLayer(PrefabManager.instance.jacksWhackedAmountText.transform.parent, 25);
            AudioManager.instance.PlayCollection(audioTypes.playerCollect);
            if (!skipAwardDisplay) {
                yield return new WaitForSeconds(.4f);
            }
        } else {
            GameManager.SetLayer(PrefabManager.instance.collectedAmountText.transform.parent, 25);
            AudioManager.instance.PlayCollection(audioTypes.playerCollect);
            if (!skipAwardDisplay) {
                yield return new WaitForSeconds(.4f);
            }
            GameManager.SetLayer(PrefabManager.instance.jacksWhackedAmountText.transform.parent, 25);
            AudioManager.instance.PlayCollection(audioTypes.playerCollect);
            if (!skipAwardDisplay) {
                yield return new WaitForSeconds(.4f);
            }
            GameManager.SetLayer(PrefabManager.instance.treesSavedAmountText.transform.parent, 25);
            AudioManager.instance.PlayCollection(audioTypes.playerCollect);
            if (!skipAwardDisplay) {
                yield return new WaitForSeconds(.4f);
            }
        }

        PrefabManager.instance.acornAwardText.gameObject.layer = 25;
        AudioManager.instance.PlayCollection(audioTypes.playerCollect);

        // Only an endless run that beat the stored time posts an endless score; every other case
        // posts a defeat score.
        if (GameManager.level == 0 && endlessHighscore) {
            ScoreManager.instance.EndlessPostScore();
        } else {
            ScoreManager.instance.DefeatPostScore();
        }

        if (!skipAwardDisplay) {
            yield return new WaitForSeconds(.5f);
        }

        GameManager.instance.StopAllCoroutines();

        TrackManager.Track(trackEventNames.defeat);

        GameManager.SetLayer(PrefabManager.instance.gameOverContinue.transform.parent, 26);
        // The brag button is moved to layer 1 on normal levels and left alone in endless mode.
        if (GameManager.level != 0 && PrefabManager.instance.facebookBrag != null) {
            GameManager.SetLayer(PrefabManager.instance.facebookBrag.transform, 1);
        }
        PrefabManager.instance.gameOverContinue.transform.parent.GetComponent<Animation>().Play("GameOverButtons");
        // The items a survival run found for the first time are then shown in the window's place.
        if (inventoryToolTipShow.Count > 0) StartCoroutine(ShowInventoryTooltip());
    }

    /// <summary>
    /// Lays the queued new items out in a row, hides the defeat window and reveals the items one at
    /// a time. Each shown item is marked in inventoryTooltip, so it is not queued again, and the
    /// result is saved.
    /// </summary>
    internal IEnumerator ShowInventoryTooltip() {
        if (PrefabManager.instance.defeatWindow != null) {
            yield return new WaitForSeconds(.5f);

            GameObject slideContainer = new GameObject();
            Transform[] itemSlides = new Transform[inventoryToolTipShow.Count];

            // Slides sit 3.8 apart; the first starts at 0.3, or at 0 with more than three items. A
            // null slide takes no room.
            float xPos = .3f;
            if (inventoryToolTipShow.Count > 3) {
                xPos = 0f;
            }

            for (int i = 0; i < inventoryToolTipShow.Count; i++) {
                itemSlides[i] = CreateSUnlockItem(inventoryToolTipShow[i], xPos);
                if (itemSlides[i] != null) {
                    itemSlides[i].parent = slideContainer.transform;
                    xPos += 3.8f;
                }
            }

            // More items shrink the row: 0.9 for four, 0.75 for five, 0.64 for six or more.
            float scale = 1f;
            if (inventoryToolTipShow.Count > 5) {
                scale = .64f;
            } else if (inventoryToolTipShow.Count > 4) {
                scale = .75f;
            } else if (inventoryToolTipShow.Count > 3) {
                scale = .9f;
            }
            if (scale != 1) {
                slideContainer.transform.localScale = new Vector3(scale, scale, 1f);
            }

            // The offset centres the row; for five items it is (1.9 - 9.5) * 0.75 = -5.7, and the
            // scaled slides span 0 to 11.4, so the row runs from -5.7 to 5.7.
            slideContainer.transform.localPosition = new Vector3((1.9f - inventoryToolTipShow.Count * 1.9f) * scale, 0f, 0f);


            GameManager.SetLayer(PrefabManager.instance.defeatWindow.parent, 1);

            // No wait follows the last item.
            for (int i = 0; i < itemSlides.Length; i++) {
                if (itemSlides[i] != null) itemSlides[i].gameObject.SetActive(true);
                // The sound plays and the item is marked even when its slide is null.
                AudioManager.instance.PlayCollection(audioTypes.foodDrop, CameraController.instance.audioListener.transform.position, true);
                if (itemSlides.Length > i + 1) {
                    yield return new WaitForSeconds(.4f);
                }
                DataManager.inventoryTooltip[GameManager.IndexOfInt(DataManager.inventoryList, inventoryToolTipShow[i])] = 1;
            }

            DataManager.instance.SaveData();

            yield return new WaitForSeconds(.5f);
        }
    }

    /// <summary>
    /// Waits the given whole number of seconds, then starts VictoryUI as a separate coroutine.
    /// </summary>
    internal IEnumerator VictoryUIdelayed(int sec) {
        yield return new WaitForSeconds(sec);
        StartCoroutine(VictoryUI());

    }

}
