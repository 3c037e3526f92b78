/*
 * Runs the end-of-level victory sequence and the unlock reveal that can follow it. VictoryUI
 * freezes play, sends living enemies away and units into a cheer, and auto-collects nearby acorns.
 * It then works out the leaf award and replay bonus, writes best results and any unlock into
 * DataManager, and saves. After that it reveals the result rows on timed delays. When VictoryUI
 * sets showUnlock, or level 66 is first cleared, it calls LevelContinueToUnlock; ShowUnlockObject
 * then sets up the unlock view behind a loading screen, and UnlockObject plays the reveal. The
 * fields itemSlide, unlockArrow, touchCamera and buttonLayer carry state between these coroutines,
 * and CreateSUnlockItem builds the hidden slide.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using SaveModels;

public partial class GuiManager : MonoBehaviour
{
	/// <summary>
	/// Coroutine that ends a won level. It sets gameState to finished and victory to true early on,
	/// so a repeated start after that point hits the guard below and exits at once.
	/// </summary>
	internal IEnumerator VictoryUI()
	{
		if(GameManager.instance.gameState == gameStates.finished && GameManager.instance.victory)
		{
			yield break;
		}
		
		// Matches the layer given to the victory window's parent further down.
		buttonLayer = 26;
		
		DataManager.lastLevelVictory = true;
		DataManager.playedALevel = true;
		DataManager.playedALevelNum++;
		
		// A string-based StopCoroutine only stops coroutines that were started by name on that
		// same MonoBehaviour, here GameManager.
		GameManager.instance.StopCoroutine("BalanceSpawnCheck");
		
		GameManager.instance.gameState = gameStates.finished;
		GameManager.instance.victory = true;
		
		HideElements();
		StopAllButtonInvokes();
		StopFadeTimerButtons();
		
		StopCoroutine("DetectTouchLevelSwipe");
		StopCoroutine("DetectTouchLevel");
		
		// The level's touch coroutines are swapped for the plain DetectTouch loop for the rest of
		// the sequence.
		StartCoroutine("DetectTouch");
		
		if(PrefabManager.instance.tooltipArrow != null)
		{
			if(PrefabManager.instance.tooltipArrow.gameObject.layer != 1)
			{
				GameManager.SetLayer(PrefabManager.instance.tooltipArrow, 1);
			}
		}
		
		// Cancels every pending Invoke on each tree controller of the level, so none of their
		// scheduled calls run after the win.
		for(int i = 0, len = GameManager.instance.levelTreeList.Count; i < len; i++)
		{
			GameManager.instance.treeControllerTable[GameManager.instance.levelTreeList[i]].CancelInvoke();
		}
		
		AudioManager.instance.MuteLoopingSound(true);
		
		AudioManager.instance.PlayCollection(audioTypes.animalCheer);
		
		// Music fades out here only when the music setting is 1, and is started again with a
		// fade-in once the result rows appear.
		if(DataManager.settings["music"] == 1)
		{
			AudioManager.instance.StartCoroutine(AudioManager.instance.MusicFadeOut());
		}
		
		// Every living enemy switches to runAway. The exception is a jackParachute whose position
		// is still above its enemyController's ground Y, which is skipped and keeps its current
		// state.
		if(GameManager.instance.objectListTable.ContainsKey((int)objectKinds.enemy))
		{
			foreach(KeyValuePair<int, List<Transform>> objectListTypes in GameManager.instance.objectListTable[(int)objectKinds.enemy])
			{
				for(var i = 0; i < objectListTypes.Value.Count; i++)
				{
					npcController = GameManager.instance.npcControllerTable[objectListTypes.Value[i]];
					
					if(npcController.actionState != NpcController.actionStates.dead)
					{
						if(npcController.objectType == objectTypes.jackParachute)
						{
							if(npcController.thisTransform.position.y > npcController.enemyController.thisGroundPosY)
							{
								continue;
							}
							else
							{
								npcController.NewActionState(NpcController.actionStates.runAway);
							}
						}
						else
						{
							npcController.NewActionState(NpcController.actionStates.runAway);
						}
					}
				}
			}
		}
		
		// Every unit that is not dead switches to the cheer state.
		if(GameManager.instance.objectListTable.ContainsKey((int)objectKinds.unit))
		{
			foreach(KeyValuePair<int, List<Transform>> objectListTypes in GameManager.instance.objectListTable[(int)objectKinds.unit])
			{
				for(var i = 0; i < objectListTypes.Value.Count; i++)
				{
					npcController = GameManager.instance.npcControllerTable[objectListTypes.Value[i]];
					
					if(npcController.actionState != NpcController.actionStates.dead)
					{
						npcController.NewActionState(NpcController.actionStates.cheer);
					}
				}
			}
		}
		
		
		PlayerController.instance.movable = false;
		
		// The player cheers at once unless climbing a tree or jumping; in those two states Cheer
		// is scheduled one second later instead.
		if(PlayerController.instance.actionState != NpcController.actionStates.climbTree && PlayerController.instance.actionState != NpcController.actionStates.jump)
		{
			PlayerController.instance.Cheer();
		}
		else
		{
			PlayerController.instance.Invoke("Cheer", 1);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		// Acorns strictly between 4 units left and 10 units right of the player are collected
		// automatically. For example, with the player at x = 20, acorns from x = 16 to x = 30
		// (exclusive) count. The 0.1 s pause applies only while the list index i is under 4, so
		// the first entries of each list are paced and later ones are taken in the same frame.
		if(GameManager.instance.objectListTable.ContainsKey((int)objectKinds.pickup))
		{
			foreach(KeyValuePair<int, List<Transform>> objectListTypes in GameManager.instance.objectListTable[(int)objectKinds.pickup])
			{
				for(var i = 0; i < objectListTypes.Value.Count; i++)
				{
					collectController = GameManager.instance.collectControllerTable[objectListTypes.Value[i]];
					
					if(collectController != null)
					{
						if(collectController.objectType == objectTypes.acorn)
						{
							if(collectController.thisTransform.position.x > PlayerController.instance.thisTransform.position.x - 4f 
							&& collectController.thisTransform.position.x < PlayerController.instance.thisTransform.position.x + 10f)
							{
								GameManager.SetLayer(collectController.thisTransform, 1);
								GameManager.instance.acornLevelCollected++;
								
								AudioManager.instance.PlayCollection(audioTypes.playerCollect);
								
								if(i < 4)
								{
									yield return new WaitForSeconds(0.1f);
								}
							}
						}
					}
				}
			}
		}
		// Trees-saved percent is floored at 20 and capped at 100. Example: 3 trees lost out of 10
		// gives 100 - 30 = 70; losing all 10 still shows 20. The divisor is at least 1, so a level
		// with zero tree positions counts as 100.
		int treePercentage = Mathf.Clamp(Mathf.RoundToInt(100 - (float)GameManager.instance.treeLostAmount / Mathf.Clamp(DataManager.levelTreePos[GameManager.level].Length, 1, 100) * 100), 20, 100);
		
		// Award already earned on earlier runs: the stored best leaf count scaled by the stored
		// best percent. For example, leaf 20 at 70 percent gives 14.
		int oldLeafAward = Mathf.RoundToInt(DataManager.levelDataList[GameManager.level]["leaf"] * DataManager.levelDataList[GameManager.level]["percent"] * 0.01f); //old                                                   
		// Kills count toward leaves up to a cap of half the spawn list length plus 20. For
		// example, with 40 spawns the cap is 40, so 50 kills count as 40.
		int newLeafMax = Mathf.Clamp(GameManager.instance.enemiesKilled, 0, GameManager.instance.currentSpawnList.Length / 2 + 20); //new                                       
		// Scales the capped kills by this run's tree percentage. For example, 40 × 70 × 0.01 = 28.
		int newLeafAward = Mathf.RoundToInt(newLeafMax * treePercentage * 0.01f); //new percentage
		
		// Level 1 is left out here because the tutorial branch below sets its own leaf values.
		if(newLeafMax > DataManager.levelDataList[GameManager.level]["leaf"] && GameManager.level != 1)
		{
			DataManager.levelDataList[GameManager.level]["leaf"] = newLeafMax;
		}
		
		// Only the gain over the earlier award is paid, capped at 200: 28 − 14 = 14. When there is
		// no gain, leafLevelAward is not assigned here.
		if(newLeafAward > oldLeafAward)
		{
			GameManager.instance.leafLevelAward = Mathf.Clamp(newLeafAward - oldLeafAward, 0, 200);
		}
		
		GameManager.instance.leafReplayBonus = 0;
		
		if(GameManager.level != 1)
		{
			// "victory" is read before it is incremented below, so more than 1 here means this is at
			// least the third win. Those wins get 30 percent and the second win gets 50 percent of
			// the new award.
			if(DataManager.levelDataList[GameManager.level]["victory"] > 1)//0 means 1, 1 means 2
			{
				GameManager.instance.leafReplayBonus = Mathf.RoundToInt(newLeafAward * 0.3f);
			}
			else if(DataManager.levelDataList[GameManager.level]["victory"] > 0)
			{
				GameManager.instance.leafReplayBonus = Mathf.RoundToInt(newLeafAward * 0.5f);
			}
			
			// The replay bonus accumulates in the level's "bonus" entry across wins.
			DataManager.levelDataList[GameManager.level]["bonus"] += GameManager.instance.leafReplayBonus;
		}
		
		
		// Percent and killed keep the best value ever reached, not the latest one.
		if(treePercentage > DataManager.levelDataList[GameManager.level]["percent"])
		{
			DataManager.levelDataList[GameManager.level]["percent"] = treePercentage;
		}
		
		if(GameManager.instance.enemiesKilled > DataManager.levelDataList[GameManager.level]["killed"])
		{
			DataManager.levelDataList[GameManager.level]["killed"] = GameManager.instance.enemiesKilled;
		}
		
		DataManager.acornAC += GameManager.instance.acornLevelCollected;
		DataManager.enemiesKilled += GameManager.instance.enemiesKilled;
		// Incremented only after the replay-bonus check above, so that check sees the count from
		// before this win.
		DataManager.levelDataList[GameManager.level]["victory"]++;
		
		if(GameManager.instance.foodAmount > DataManager.foodAmountSaved) 
			DataManager.foodAmountSaved = GameManager.instance.foodAmount;
			
		// Clearing level 16 sets the special unlock with id 48 to lv 1, provided its index lies
		// inside the data array and the entry is not null.
		if(GameManager.level == 16) 
		{
			int myIndex = GameManager.IndexOfInt(DataManager.specialUnlockList, 48);
			if(DataManager.specialUnlockDataList.Length > myIndex && DataManager.specialUnlockDataList[myIndex] != null)
			{
				DataManager.specialUnlockDataList[myIndex]["lv"] = 1;
			}
		}
		
		// Tutorial on level 1, chosen by tutorialLevel. On step 0, the first clear grants 3 leaves
		// and unlocks unit 14 when its lv is below 2. On step 1, the first clear grants 3 more and
		// raises the stored leaf to 6. It also sets mapTutorial to 2 when level 2 is uncleared and
		// no acorns or leaves have been used. For any other step, showUnlock is not assigned in
		// this branch.
		if(GameManager.level == 1)
		{	
			switch(DataManager.tutorialLevel)
			{
				case 0:
					if(DataManager.levelDataList[GameManager.level]["status"] == 0)
					{
						if(DataManager.levelDataList[GameManager.level]["leaf"] < 3)
						{
							GameManager.instance.leafLevelAward = 3;
							DataManager.levelDataList[GameManager.level]["leaf"] = 3;
						}
						else
						{
							GameManager.instance.leafLevelAward = 0;
						}

						if(DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, 14)]["lv"] < 2)
						{
							DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, 14)]["lv"] = 1;
						}
						
						showUnlock = true;
					}
					else
					{
						showUnlock = false;
					}
					
					break;
					
				case 1:
					if(DataManager.levelDataList[GameManager.level]["status"] == 0)
					{
						if(DataManager.levelDataList[GameManager.level]["leaf"] < 6)
						{
							GameManager.instance.leafLevelAward = 3;
							DataManager.levelDataList[GameManager.level]["leaf"] = 6;
						}
						else
						{
							GameManager.instance.leafLevelAward = 0;
						}
						
						if(DataManager.levelDataList[2]["status"] == 0 && DataManager.acornAB == 0 && DataManager.acornAS == 0 && DataManager.leafAmountSpent == 0)
						{
							DataManager.mapTutorial = 2;
						}
						
						TrackManager.Track(trackEventNames.tutorialFinish);
					}
					
					
					showUnlock = false;
					
					break;
			}
			
			// Advances the tutorial step and holds it at 2: 0 becomes 1, 1 becomes 2, and 2 stays
			// 2.
			DataManager.tutorialLevel = Mathf.Clamp(DataManager.tutorialLevel + 1, DataManager.tutorialLevel, 2);
		}
		else
		{
			// A negative unlockType means the level unlocks nothing. unlockKind selects the table:
			// 0 for units, 8 for actions, 11 for special unlocks, 12 for inventory items. Kinds 0,
			// 8 and 11 unlock only when lv is still 0. Kind 12 adds one item on the first clear
			// only, and only when the type is in inventoryList. When no case grants anything,
			// showUnlock keeps its current value.
			if(DataManager.levelDataList[GameManager.level]["unlockType"] >= 0)
			{
				switch(DataManager.levelDataList[GameManager.level]["unlockKind"])
				{
					case 0:
						if(DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, DataManager.levelDataList[GameManager.level]["unlockType"])]["lv"] == 0)
						{
							DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, DataManager.levelDataList[GameManager.level]["unlockType"])]["lv"] = 1;
							showUnlock = true;
						}
						break;
					case 8:
						if(DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, DataManager.levelDataList[GameManager.level]["unlockType"])]["lv"] == 0)
						{
							DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, DataManager.levelDataList[GameManager.level]["unlockType"])]["lv"] = 1;
							showUnlock = true;
						}
						break;
					case 11:
						if(DataManager.specialUnlockDataList[GameManager.IndexOfInt(DataManager.specialUnlockList, DataManager.levelDataList[GameManager.level]["unlockType"])]["lv"] == 0)
						{
							DataManager.specialUnlockDataList[GameManager.IndexOfInt(DataManager.specialUnlockList, DataManager.levelDataList[GameManager.level]["unlockType"])]["lv"] = 1;
							showUnlock = true;
						}
						break;
						
					case 12:
						if(DataManager.levelDataList[GameManager.level]["status"] == 0)
						{
							if(GameManager.IntArrayContains(DataManager.inventoryList, DataManager.levelDataList[GameManager.level]["unlockType"]))
							{
								DataManager.inventoryData[GameManager.IndexOfInt(DataManager.inventoryList, DataManager.levelDataList[GameManager.level]["unlockType"])]["amount"]++;
								showUnlock = true;
							}
						}
						
						break;
				}
			}
		}
		
		// Level 66 also goes on to the unlock view on its first clear, even without showUnlock.
		if(showUnlock == true || (GameManager.level == 66 && DataManager.levelDataList[GameManager.level]["status"] == 0))
		{
			PrefabManager.instance.gameOverContinue.LevelContinueToUnlock();
		}

		// Level 1 is marked cleared only once tutorialLevel is above 1. It has just been
		// incremented, so the first tutorial win (0 to 1) leaves status at 0 and the second win (1
		// to 2) sets it to 1.
		if(GameManager.level != 1 || DataManager.tutorialLevel > 1)
		{
			DataManager.levelDataList[GameManager.level]["status"] = 1;
		}
		
		// All results are saved before the result screen begins to animate.
		DataManager.instance.SaveData();
		
		yield return new WaitForSeconds(1f);
		
		if(levelBottomBar != null)
		{
			levelBottomBar.GetComponent<Animation>().Play("BottomBarHide");
		}
		
		if(levelTopBar != null)
		{
			levelTopBar.GetComponent<Animation>().Play("TopBarHide");
		}

		yield return new WaitForSeconds(2f);
		
		// Stops every coroutine running on GameManager. The coroutines started on AudioManager
		// above are not affected.
		GameManager.instance.StopAllCoroutines();
		
		// Clears bit 13 of the culling mask, so the camera stops rendering layer 13.
		CameraController.instance.thisCamera.cullingMask &= ~(1 << 13);
		
		AudioManager.instance.PlayCollection(audioTypes.fanfare);
		
		// Waits for the fade to finish before the result texts are filled in.
		yield return StartCoroutine(ToggleFadeScreen(true));
		
		PrefabManager.instance.jacksWhackedAmountText.text = "" + GameManager.instance.enemiesKilled;
		PrefabManager.instance.treesSavedAmountText.text = "" + treePercentage;
		PrefabManager.instance.collectedAmountText.text = "" + GameManager.instance.acornLevelCollected;
		// Outside level 1, a positive replay bonus is added to the shown award. For example, on a
		// third win with a new award of 28 the bonus is round(8.4) = 8, so an award of 14 shows as
		// 22.
		if(GameManager.instance.leafReplayBonus > 0 && GameManager.level != 1) 
		{
			PrefabManager.instance.acornAwardText.text = "" + (GameManager.instance.leafLevelAward + GameManager.instance.leafReplayBonus);
		}
		else
		{
			PrefabManager.instance.acornAwardText.text = "" + GameManager.instance.leafLevelAward;
		}
		
		
		yield return new WaitForSeconds(0.1f);
		
		// The window pops up, then each result row appears with a collect sound. When
		// skipAwardDisplay is set, the pauses between rows are left out.
		PrefabManager.instance.victoryWindow.GetComponent<Animation>().Play("WindowPopUp");
		
		GameManager.SetLayer(PrefabManager.instance.victoryWindow, 25);
		PrefabManager.instance.victoryWindow.parent.gameObject.layer = 26;
		
		yield return new WaitForSeconds(0.5f);
		
		GameManager.SetLayer(PrefabManager.instance.collectedAmountText.transform.parent, 25);
		AudioManager.instance.PlayCollection(audioTypes.playerCollect);
		if(!skipAwardDisplay)
		{
			yield return new WaitForSeconds(0.3f);
		}
		
		if(DataManager.settings["music"] == 1)
		{
			AudioManager.instance.StartMusic();
			AudioManager.instance.StartCoroutine(AudioManager.instance.MusicFadeIn());
		}
		
		GameManager.SetLayer(PrefabManager.instance.jacksWhackedAmountText.transform.parent, 25);
		AudioManager.instance.PlayCollection(audioTypes.playerCollect);
		if(!skipAwardDisplay)
		{
			yield return new WaitForSeconds(0.3f);
		}
		
		GameManager.SetLayer(PrefabManager.instance.treesSavedAmountText.transform.parent, 25);
		AudioManager.instance.PlayCollection(audioTypes.playerCollect);
		if(!skipAwardDisplay)
		{
			yield return new WaitForSeconds(0.3f);
		}
		
		PrefabManager.instance.acornAwardText.gameObject.layer = 25;
		AudioManager.instance.PlayCollection(audioTypes.playerCollect);
		
		// The score is posted only after all four rows have been revealed.
		ScoreManager.instance.VictoryPostScore();
		
		if(!skipAwardDisplay)
		{
			yield return new WaitForSeconds(0.5f);
		}
		
		TrackManager.Track(trackEventNames.victory, treePercentage);
		
		// The continue buttons are shown last. On level 1, the replay and brag buttons are moved
		// to layer 1 before the button animation plays.
		GameManager.SetLayer(PrefabManager.instance.gameOverContinue.transform.parent, 26);
		
		if(GameManager.level == 1)
		{
			GameManager.SetLayer(PrefabManager.instance.gameOverReplay.transform, 1);
			GameManager.SetLayer(PrefabManager.instance.facebookBrag.transform, 1);
		}
		
		PrefabManager.instance.gameOverContinue.transform.parent.GetComponent<Animation>().Play("GameOverButtons");
	}
	
	/// <summary>
	/// Coroutine that builds the unlock view between two ToggleLoadingScreen calls, so the whole
	/// change happens while the loading screen is toggled. Level 66 gets no unlock window. Kind 12
	/// builds an item slide instead of a window, and only the first time for that item, because
	/// inventoryTooltip is then set to 1. At the end, touch input goes back to the main camera with
	/// buttonLayer 0.
	/// </summary>
	internal IEnumerator ShowUnlockObject()
	{
		yield return StartCoroutine(ToggleLoadingScreen());

		ClearGui();
		
		GameManager.SetLayer(PrefabManager.instance.victoryWindow.parent, 1);
		PrefabManager.instance.fadeScreen.gameObject.layer = 1;
		
		GameManager.instance.gameScene = gameScenes.unlockMenu;
		
		TrackManager.Track(trackEventNames.pageEnter, 4);
		
		if(GameManager.level != 66)
		{
			if(DataManager.levelDataList[GameManager.level]["unlockKind"] != 12)
			{
				CreateUnlockWindow();
			}
			else
			{
				int myIndex = GameManager.IndexOfInt(DataManager.inventoryList, DataManager.levelDataList[GameManager.level]["unlockType"]);
				
				// Both arrays are checked against the index, so a type beyond either array's
				// length creates no slide.
				if(DataManager.inventoryData.Length > myIndex && 
				DataManager.inventoryTooltip.Length > myIndex &&
				DataManager.inventoryTooltip[myIndex] == 0)
				{
					itemSlide = CreateSUnlockItem(DataManager.levelDataList[GameManager.level]["unlockType"]);
					DataManager.inventoryTooltip[myIndex] = 1;
				}
			}
		}
		
		if(GameManager.level == 1)
		{
			// Reads tutorialLevel after VictoryUI has already advanced it, so 1 here means the
			// first tutorial win.
			if(DataManager.tutorialLevel == 1)
			{
				NewTooltip((int)tooltipTypes.mapEndButton, true);
			}
		}
		else if(GameManager.level == 66)
		{
			NewTooltip((int)tooltipTypes.endlessPowerups, false);
		}
		
		unlockArrow = GameObject.FindGameObjectWithTag("unlockArrow");
		
		if(unlockArrow != null)
		{
			unlockArrow.layer = 0;
		}
		
		// The camera moves past the original level width: 5.5 units for level 66 and 11.95 units
		// for other levels.
		if(GameManager.level == 66)
		{
			CameraController.instance.thisTransform.position = new Vector3(GameManager.instance.levelWidthOriginal + 5.5f, CameraController.instance.thisTransform.position.y, CameraController.instance.thisTransform.position.z);
		}
		else
		{
			CameraController.instance.thisTransform.position = new Vector3(GameManager.instance.levelWidthOriginal + 11.95f, CameraController.instance.thisTransform.position.y, CameraController.instance.thisTransform.position.z);
			
			var unlockObject = GameObject.FindGameObjectWithTag("unlock");
			// An unlock object still on layer 16 is moved to layer 0, and layer 16 is then removed
			// from the culling mask.
			if(unlockObject != null && unlockObject.gameObject.layer == 16)
			{
				GameManager.SetLayer(unlockObject.transform, 0);
			}
			
			CameraController.instance.thisCamera.cullingMask &= ~(1 << 16);
		}
		
		CameraController.instance.thisCamera.cullingMask &= ~(1 << 13);
		
		yield return StartCoroutine(ToggleLoadingScreen());
		
		touchCamera = CameraController.instance.thisCamera;
		
		buttonLayer = 0;
	}
	
	/// <summary>
	/// Coroutine that plays the reveal after ShowUnlockObject. It hides any tooltip, then moves
	/// touch input to this object's own camera with the button layer. Level 66 runs SurvivalUnlock
	/// and then the cheering. Kind 0 plays the cage-break sequence, runs UnitController.Unlock, and
	/// opens the unlock window. Kind 12 shows the item slide and loads the next scene. Other kinds
	/// wait 3 s before opening the window.
	/// </summary>
	internal IEnumerator UnlockObject()
	{	
		if(tooltipShowing == true)
		{
			HideTooltip();
		}

		if(unlockArrow != null) 
		{
			unlockArrow.layer = 1;
		}
		
		buttonLayer = GameManager.layerButtons;
		touchCamera = thisTransform.GetComponent<Camera>();

		var unlockFadeIn = GameObject.FindGameObjectWithTag("unlockFadeIn");
		var unlockFadeOut = GameObject.FindGameObjectWithTag("unlockFadeOut");
		var unlockUnit = GameObject.FindGameObjectWithTag("unlock");
		
		if(GameManager.level == 66)
		{
			yield return StartCoroutine(SurvivalUnlock());
			
			yield return new WaitForSeconds(1f);
			
			StartCoroutine(AnimalCheering());
		}
		else
		{
			if(DataManager.levelDataList[GameManager.level]["unlockKind"] == 0)
			{
				if(unlockFadeOut != null) 
				{
					GameManager.SetLayer(unlockFadeOut.transform, 1);
				}
				AudioManager.instance.PlayCollection(audioTypes.cageBreak);
				
				if(unlockFadeIn != null) 
				{
					GameManager.SetLayer(unlockFadeIn.transform, 0);
				}
				
				yield return new WaitForSeconds(0.2f);
				
				AudioManager.instance.PlayCollection(audioTypes.animalCheer);
				
				if(unlockUnit != null)
				{
					var controller = unlockUnit.GetComponent<UnitController>();
					if(controller != null)
					{
						controller.StartCoroutine(controller.Unlock());
					}
				}
				
				yield return new WaitForSeconds(3f);
				
				AudioManager.instance.PlayCollection(audioTypes.harp);
				
				yield return StartCoroutine(ToggleWindow(unlockWindow, true, true, null));
			}
			else
			{
				//non-unit unlock
				if(unlockFadeOut != null) 
				{
					GameManager.SetLayer(unlockFadeOut.transform, 1);
				}
				AudioManager.instance.PlayCollection(audioTypes.harp);
				
				if(unlockFadeIn != null) 
				{
					GameManager.SetLayer(unlockFadeIn.transform, 0);
					
				}
				
				if(unlockUnit != null) 
				{
					GameManager.SetLayer(unlockUnit.transform, 0);
				}
				
				// An item unlock shows the slide built by ShowUnlockObject, if there is one, for a
				// 3 s custom unpause and saves first. It then loads the next scene itself instead
				// of opening a window.
				if(DataManager.levelDataList[GameManager.level]["unlockKind"] == 12)
				{
					yield return new WaitForSeconds(1f);
				
					if(itemSlide != null)
					{
						StartCoroutine(ToggleFadeScreen(true));
						yield return new WaitForSeconds(0.1f);
						
						itemSlide.gameObject.SetActive(true);
						yield return new WaitForSeconds(0.5f);
						DataManager.instance.SaveData();
						yield return StartCoroutine(CustomUnpause(3f));
					}
					else
					{
						yield return new WaitForSeconds(1f);
					}
					
					// The operators group as (won last level, not level 1, and either level 0 with
					// endlessTimer over 180 or victory count 1) OR (victory count under 5 with
					// percent under 100) OR more than 30 kills. So a level with 3 wins at 80
					// percent always reaches LuckyDraw. Six wins at 100 percent with 20 kills go
					// to MapMenu.
					if(DataManager.lastLevelVictory == true && GameManager.level != 1 &&
					(GameManager.level == 0 && GameManager.instance.endlessTimer > 180 || DataManager.levelDataList[GameManager.level]["victory"] == 1)
					|| ((DataManager.levelDataList[GameManager.level]["victory"] < 5 && DataManager.levelDataList[GameManager.level]["percent"] < 100)
					|| GameManager.instance.enemiesKilled > 30))
					{
						GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("LuckyDraw"));
					}
					else
					{
						GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("MapMenu"));
					}
				}
				else
				{
					yield return new WaitForSeconds(3f);
					
					if(DataManager.levelDataList[GameManager.level]["unlockType"] == 22)
					{
						if(tempPortrait != null)
						{
							var tempAnim = tempPortrait.GetComponent<Animation>();
							// AlwaysAnimate keeps the animation playing even when its renderer is
							// off-screen. Rewind followed by CrossFade restarts "demo" from its
							// first frame and blends it in over 1.5 s.
							tempAnim.cullingType = AnimationCullingType.AlwaysAnimate;
							tempAnim.Rewind("demo");
							tempAnim.CrossFade("demo", 1.5f);
						}
					}
			
					yield return StartCoroutine(ToggleWindow(unlockWindow, true, true, null));
			
					PlayUnitActionSounds(DataManager.levelDataList[GameManager.level]["unlockType"]);
				}
			}
		}
	}
	
	/// <summary>
	/// Clones the ItemSlide prefab at xPos, keeping the prefab's y and z. It fills the title and
	/// description from SManager.sData for objectType and returns the clone inactive. It returns
	/// null when the prefab is missing or the type has no data.
	/// </summary>
	private Transform CreateSUnlockItem(int objectType, float xPos = 0.09f)
	{
		Transform temp = null;
		
		if(PrefabManager.instance.ItemSlide != null)
		{
			int myIndex = GameManager.IndexOfInt(SManager.sList, objectType);
			
			if(SManager.sData.Length > myIndex && SManager.sData[myIndex] != null)
			{
				temp = ((GameObject)GameObject.Instantiate(PrefabManager.instance.ItemSlide.gameObject, new Vector3(xPos, PrefabManager.instance.ItemSlide.position.y, PrefabManager.instance.ItemSlide.position.z), Quaternion.identity)).transform;
				var title = temp.Find("Title");
				var text = temp.Find("Text");
				TextMesh title_text = null;
				if(title != null)
				{
					title_text = title.GetComponent<TextMesh>();
				}
				TextMesh text_text = null;
				if(text != null)
				{
					text_text = text.GetComponent<TextMesh>();
				}
				
				// Under languages.cn, both texts are reset to unit scale and nudged down. The
				// description also switches to the bold font's font and material with 1.2 line
				// spacing.
				if(DataManager.language == languages.cn)
				{
					if(title_text != null)
					{
						title_text.transform.localScale = new Vector3(1, 1, 1);
						title_text.characterSize = 0.11f;
						title_text.transform.position = new Vector3(title_text.transform.position.x, title_text.transform.position.y - 0.03f, title_text.transform.position.z);
					}
					if(text_text != null)
					{
						text_text.transform.localScale = new Vector3(1, 1, 1);
						text_text.transform.position = new Vector3(text_text.transform.position.x, text_text.transform.position.y - 0.06f, text_text.transform.position.z);	
						text_text.font = PrefabManager.instance.fontBold.font;
						text_text.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.fontBold.GetComponent<Renderer>().sharedMaterial;
						text_text.lineSpacing = 1.2f;
					}
				}
				
				if(title_text != null)
				{
					title_text.text = (string)SManager.sData[myIndex]["title"];
					// For types 50 and 51, the first two characters of the title are dropped.
					if(objectType == 50 || objectType == 51)
					{
						title_text.text = title_text.text.Substring(2);
					}
					// The white title material is shared when it is set; otherwise the renderer's
					// own material instance is tinted white.
					if(PrefabManager.instance.fontTitleWhite != null)
					{
						title_text.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.fontTitleWhite;
					}
					else
					{
						title_text.GetComponent<Renderer>().material.color = colorWhite;
					}
				}
				if(text_text != null)
				{
					WrapText(text_text, (string)SManager.sData[myIndex]["desc"], 2.9f);
					text_text.GetComponent<Renderer>().material.color = colorBrownDark;
				}
				
				// Finds the child named after the objectTypes enum name. For a value with no enum
				// name, ToString gives the number, and the lookup finds no child.
				var unlockType = temp.Find(((objectTypes)objectType).ToString());
				
				if(unlockType != null)
				{
					unlockType.gameObject.layer = 25;
				}
				
				// Left inactive so that UnlockObject can activate it during the reveal.
				temp.gameObject.SetActive(false);

			}
		}
		
		return temp;
	}
}
