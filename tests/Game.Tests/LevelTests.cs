using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// A level: the waves, the animals sent with food, the hero, the victory with its leaves and reward, the defeat with its
// retry; then the rules under them.
public class LevelTests : GameTest
{
	// Slot 1 with that progress (a new game as the main menu loads a picked slot, past the tutorial), saved; then the
	// level through the loader, as the map's level button leads.
	static void StartLevel(int level, Action progress)
	{
		Host.Start("MainMenu");
		DataManager.saveSlot = 1;
		DataManager.instance.ClearData();
		DataManager.tutorialLevel = 2;
		DataManager.levelDataList[1]["status"] = 1;
		if (progress != null) progress();
		DataManager.instance.SaveData();
		GameManager.level = level;
		Loader.nextScene = "Level";
		Host.Start("Loader");
	}

	// Into the fight: the power-up choice (its first-time hint hands a free burger, taken), then "next".
	static void RunLevel()
	{
		WaitFor(() => PrefabManager.instance.powerupNext.gameObject.layer == 25, 15f);
		Host.Wait(1f);
		if (GuiManager.instance.tooltipShowing) Assert.True(Host.Tap("inventoryBurger"));
		Assert.True(Host.Tap("powerupNext"));
		WaitFor(() => GameManager.instance.gameState == gameStates.running, 3f);
	}

	// Apes well upgraded, sent whenever the food allows, win a level; the hero fights on his own.
	static void StrongApes()
	{
		DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, 14)]["lv"] = 10;
	}

	static void SendApesUntilWon()
	{
		for (int i = 0; i < 40 && !GameManager.instance.victory; i++)
		{
			Host.Wait(3f);
			Host.Tap("unitButtonApe(Clone)");
		}
		Assert.True(GameManager.instance.victory);
	}

	static void WaitFor(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f) Host.Wait(0.5f);
		Assert.True(done());
	}

	static int TreePercent()
	{
		return (int)typeof(GameManager).GetMethod("GetTreePercent", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(GameManager.instance, null);
	}

	[Fact]
	public void ALevelWhoseLumberjacksAllFallIsWon()
	{
		// A player whose apes are well upgraded sends one whenever the food allows; the hero fights on his own.
		StartLevel(2, StrongApes);
		RunLevel();
		Host.Wait(1f);
		int food = GameManager.instance.foodAmount;
		Assert.True(Host.Tap("unitButtonApe(Clone)"));
		Assert.True(GameManager.instance.foodAmount < food - 20);
		Assert.Contains(GameManager.instance.activeNpcController, n => n.objectType == objectTypes.ape);
		SendApesUntilWon();
		// Every lumberjack down, then the big truck: the victory window with kills, trees saved and leaves.
		Assert.Equal(GameManager.instance.enemiesAmount, GameManager.instance.enemiesKilled);
		Host.Wait(6f);
		int leaves = GameManager.instance.leafLevelAward;
		Assert.True(leaves > 0);
		Assert.Equal("" + leaves, PrefabManager.instance.acornAwardText.text);
		Assert.Contains("100", Host.Texts());
		// The reward of level 2 (the coconuts skill) is had; "continue" opens its unlock screen.
		Assert.Equal(1, DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, 17)]["lv"]);
		Assert.True(Host.Tap("gameOverContinue"));
		Host.Wait(3f);
		Assert.Equal(gameScenes.unlockMenu, GameManager.instance.gameScene);
		// A tap on the reward frees it and its window comes in.
		Assert.True(Host.Tap("unlock"));
		Host.Wait(5f);
		Assert.Equal(0f, GuiManager.instance.unlockWindow.position.y);
		Assert.Contains("NEW SKILL", Host.Texts());
		// Its continue button leads back to the map.
		Assert.True(Host.Tap("unlockContinue"));
		WaitFor(() => Application.loadedLevelName == "MapMenu" && GameManager.instance.gameScene == gameScenes.mapMenu, 5f);
		// Saved: the slot read back holds the won level and its leaves.
		DataManager.instance.ClearData();
		Assert.Equal(1, DataManager.levelDataList[2]["status"]);
		Assert.Equal(1, DataManager.levelDataList[2]["victory"]);
		Assert.Equal(leaves, DataManager.leafAmount);
	}

	[Fact]
	public void ALevelWhoseHomeTreeFallsIsLostAndRetried()
	{
		StartLevel(2, null);
		RunLevel();
		// All trees stand (the home tree is not counted): the spawns' 100 % tier.
		Assert.Equal(100, TreePercent());
		// Trees already cut nearly through: the first blow takes each under 40 % (its bar turns yellow).
		foreach (Transform t in GameManager.instance.levelTreeList) GameManager.instance.treeControllerTable[t].health = 3f;
		WaitFor(() => GameManager.instance.treeLostAmount == 1, 40f);
		Assert.Equal(50, TreePercent());
		WaitFor(() => GameManager.instance.gameState == gameStates.finished, 40f);
		Assert.False(GameManager.instance.victory);
		Assert.DoesNotContain(GameManager.instance.homeTree, GameManager.instance.levelTreeList);
		// A tree still stands, so the "only the home tree is left" hint (10) was not given.
		Assert.Equal(0, DataManager.tooltipStatus[10]);
		Assert.Equal(1, DataManager.levelDataList[2]["defeat"]);
		// The defeat window, then "retry": the level again, from its start.
		Host.Wait(6f);
		Assert.Equal(26, PrefabManager.instance.gameOverReplay.gameObject.layer);
		Assert.True(Host.Tap("gameOverReplay"));
		WaitFor(() => Application.loadedLevelName == "Level" && GameManager.instance.gameScene == gameScenes.selectMenu, 5f);
		Assert.Equal(2, GameManager.level);
		RunLevel();
		Assert.Equal(3, GameManager.instance.levelTreeList.Count);
	}

	// The drop rolls take a chance in percent: 100 always drops, 0 never.
	[Fact]
	public void DropRollsOfAHundredAlwaysDrop()
	{
		Host.Start("MainMenu");
		int meat = GameManager.IndexOfInt(DataManager.dropList, (int)objectTypes.meat);
		int jack = GameManager.IndexOfInt(DataManager.enemyList, (int)objectTypes.jackAxe);
		int melon = GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryMelon);
		for (int i = 0; i < 500; i++)
		{
			DataManager.dropDataList[meat] = new int[] { 100, 100 };
			Assert.True(GameManager.instance.DropChance((int)objectTypes.meat));
			DataManager.endlessDropDataListCurrent[jack][melon] = 100f;
			Assert.True(GameManager.instance.DropChanceItem((int)objectTypes.jackAxe, (int)objectTypes.inventoryMelon));
			DataManager.dropDataList[meat] = new int[] { 0, 0 };
			Assert.False(GameManager.instance.DropChance((int)objectTypes.meat));
		}
		DataManager.ResetDropChance();
	}

	// Level 1 of a new game is the tutorial, won by the player's hand through the touch code: a finger held right of the
	// hero walks him to the last tree while his skill charges; the hint then points at the skill, tapped; the first
	// lumberjack's acorn, tapped; the hero fells the rest and the truck. Then the reward screen and back to the map.
	[Fact]
	public void TheFirstLevelTeachesWithItsHints()
	{
		Host.Start("Intro");
		Host.Wait(7f);
		Assert.True(Host.Tap("mainMenuPlayButton"));
		WaitFor(() => Application.loadedLevelName == "MapMenu", 25f);
		// The map's first hints (0, then 18 with the hand on level 1), each by its own text.
		WaitFor(() => Shows(0), 5f);
		WaitFor(() => Shows(18), 8f);
		Assert.True(Host.Tap("mapButtonTutorial(Clone)"));
		WaitFor(() => Shows(2), 20f);
		Assert.NotEqual(gameStates.running, GameManager.instance.gameState);
		PlayerController hero = PlayerController.instance;
		ButtonController skill = hero.coconutBoostController;
		// The skill charges from the fight's start, while the hero walks.
		Assert.False(skill.buttonActive);
		float lastTree = GameManager.instance.levelTreeList[GameManager.instance.levelTreeList.Count - 1].position.x;
		for (int i = 0; i < 8 && hero.thisRigidbody.position.x < lastTree; i++) Host.Drag(new Vector3(1200f, 360f, 0f), Vector3.zero);
		Assert.True(hero.thisRigidbody.position.x >= lastTree);
		Assert.Equal(gameStates.running, GameManager.instance.gameState);
		Assert.Equal(20f, GameManager.instance.bigTruck.maxHealth);
		// Charged, the skill is pointed at and time stands until it is used.
		WaitFor(() => skill.buttonActive && Time.timeScale == 0f, 10f);
		Assert.True(Host.Tap("actionButtonCoconutBoost(Clone)"));
		Assert.False(skill.buttonActive);
		WaitFor(() => Shows(9) && Engine.Objects.Any(o => o.name == "acorn(Clone)" && o.layer == 12), 10f);
		Assert.True(Host.Tap("acorn(Clone)"));
		WaitFor(() => Shows(29), 3f);
		WaitFor(() => GameManager.instance.victory, 40f);
		Assert.Equal(GameManager.instance.enemiesAmount, GameManager.instance.enemiesKilled);
		Host.Wait(6f);
		Assert.True(Host.Tap("gameOverContinue"));
		Host.Wait(3f);
		Assert.Equal(gameScenes.unlockMenu, GameManager.instance.gameScene);
		Assert.True(Host.Tap("unlock"));
		Host.Wait(5f);
		Assert.True(Host.Tap("unlockContinue"));
		WaitFor(() => GameManager.instance.gameScene == gameScenes.mapMenu, 5f);
		DataManager.instance.ClearData();
		Assert.Equal(1, DataManager.levelDataList[1]["victory"]);
		Assert.Equal(1, DataManager.tutorialLevel);
		Assert.Equal(1, DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, (int)objectTypes.ape)]["lv"]);
		// The map's place, kept for the process since the level button was tapped, back to a new run's.
		DataManager.oldMapPos = Vector3.zero;
	}

	// Hint n's text is on screen (the hint window wraps it into lines).
	static bool Shows(int n)
	{
		return string.Join("", Host.Texts()).Replace("\n", "").Replace(" ", "").Contains(DataManager.tooltipText[n].Replace("\n", "").Replace(" ", ""));
	}

	// In the fight: the pause button stops time and its window's resume starts it again; the back key's quit window
	// ("no" back to the level); a skill of the skill bar; the melon heals the animals, the mushroom poisons the
	// lumberjacks, each button counting down the saved amount.
	[Fact]
	public void ALevelPausesQuitsAndUsesItsSkillsAndConsumables()
	{
		int melon = GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryMelon);
		int mushroom = GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryMushroom);
		StartLevel(2, delegate {
			DataManager.settings["tooltip"] = 0;
			DataManager.inventoryData[melon]["amount"] = 2;
			DataManager.inventoryData[mushroom]["amount"] = 1;
		});
		RunLevel();
		Host.Wait(1f);
		// Paused: time stands still until the pause window's resume; the back key over it asks to quit, "no" keeps
		// the level (still paused).
		PrefabManager pm = PrefabManager.instance;
		Assert.True(Host.Tap("pauseButton"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pm.pauseWindow.gameObject.activeSelf);
		float time = Time.time;
		Host.Wait(1f);
		Assert.Equal(time, Time.time);
		Host.Back();
		Assert.NotEqual(1, pm.quitWindow.gameObject.layer);
		Assert.True(Host.Tap("quitWindowNo"));
		Assert.Equal(1, pm.quitWindow.gameObject.layer);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Host.Tap("resumeButton"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pm.pauseWindow.gameObject.activeSelf);
		Host.Wait(1f);
		Assert.True(Time.time > time);
		// The skill bar's coconut catapult, charged since the fight began, comes into the level.
		WaitFor(() => PlayerController.instance.coconutBoostController.buttonActive, 8f);
		Assert.True(Host.Tap("actionButtonCoconutBoost(Clone)"));
		Assert.Contains(GameManager.instance.actionControllerTable.Values, a => a.objectType == objectTypes.placeCoconutCatapult && a.gameObject.activeInHierarchy);
		// The melon: an ape near death is healed whole.
		Assert.True(Host.Tap("unitButtonApe(Clone)"));
		Host.Wait(1f);
		NpcController ape = GameManager.instance.activeNpcController.First(n => n.objectType == objectTypes.ape);
		ape.health = 1f;
		Assert.True(Host.Tap("consumeMelonButton(Clone)"));
		Assert.Equal(ape.maxHealth, ape.health);
		Assert.Equal(1, DataManager.inventoryData[melon]["amount"]);
		// The mushroom: the lumberjacks in the field lose health each second, none is spared.
		Func<List<NpcController>> field = () => GameManager.instance.activeNpcController.Where(n => n is EnemyController && n.objectType != objectTypes.jackBigTruck && n.health > 0f).ToList();
		WaitFor(() => field().Count > 0, 20f);
		var jacks = field();
		Assert.True(Host.Tap("consumeMushroomButton(Clone)"));
		Assert.True(GameManager.instance.mushroomEffect);
		Host.Wait(3f);
		Assert.All(jacks, j => Assert.True(j.health < j.maxHealth));
		Assert.Equal(0, DataManager.inventoryData[mushroom]["amount"]);
		// Food spent down to nothing: the counter's ones digit shows 0, not the digit it had.
		GuiManager.instance.UpdateFoodAmount(7 - GameManager.instance.foodAmount);
		GuiManager.instance.UpdateFoodAmount(-7, true);
		Assert.Equal(0, GameManager.instance.foodAmount);
		Func<int, int> ones = d => Engine.Objects.First(o => o.name == "UIFoodNumber" + d + "Mesh" && o.transform.parent.name == "Number1").layer;
		Assert.Equal(25, ones(0));
		Assert.Equal(1, ones(7));
	}

	// An item reward (level 8: the melon) needs no tap on a window: after the reward is tapped its card slides in,
	// and a first victory leads on to the lucky draw, which shows the acorns; its back key quits to the map.
	[Fact]
	public void AnItemRewardLeadsToTheLuckyDraw()
	{
		StartLevel(8, delegate { StrongApes(); DataManager.settings["tooltip"] = 0; DataManager.acornAC = 345; });
		RunLevel();
		SendApesUntilWon();
		Host.Wait(6f);
		Assert.True(Host.Tap("gameOverContinue"));
		Host.Wait(3f);
		Assert.True(Host.Tap("unlock"));
		WaitFor(() => Host.Texts().Contains("Melon Mend"), 3f);
		WaitFor(() => Application.loadedLevelName == "LuckyDraw", 8f);
		Assert.Equal(1, DataManager.inventoryTooltip[GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryMelon)]);
		Host.Wait(2f);
		Assert.Contains("345", Host.Texts());
		Host.Back();
		Assert.NotEqual(1, PrefabManager.instance.quitWindow.gameObject.layer);
		Assert.True(Host.Tap("quitWindowYes"));
		Host.Wait(3f);
		Assert.Equal("MapMenu", Application.loadedLevelName);
	}

	// A survival run ended by the home tree's fall shows the items it found for the first time, and marks each of
	// them (not the item at its place in the queue) as shown, saved.
	[Fact]
	public void ASurvivalRunShowsTheItemsItFoundOnce()
	{
		int melon = GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryMelon);
		int mushroom = GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryMushroom);
		StartLevel(0, delegate { DataManager.settings["tooltip"] = 0; });
		// The camera's pan over the level is skipped with a touch.
		SkipLevelPan();
		Assert.True(Host.Tap("powerupNext"));
		// The hero has picked up a mushroom; then a lumberjack fells the home tree.
		GameManager.instance.survivalItemCollect[mushroom] = 1;
		WaitFor(() => GameManager.instance.activeNpcController.Any(n => n.enemyController != null), 20f);
		TreeController home = GameManager.instance.treeControllerTable.Values.Single(t => t.homeTree);
		home.health = 1f;
		home.TakeDamage(GameManager.instance.activeNpcController.First(n => n.enemyController != null));
		WaitFor(() => Host.Texts().Contains("Fatal Fungi"), 8f);
		DataManager.instance.ClearData();
		Assert.Equal(1, DataManager.inventoryTooltip[mushroom]);
		Assert.Equal(0, DataManager.inventoryTooltip[melon]);
		Assert.Equal(1, DataManager.inventoryData[mushroom]["amount"]);
	}
}
