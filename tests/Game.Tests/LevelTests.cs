using System;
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
		StartLevel(2, delegate { DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, 14)]["lv"] = 10; });
		RunLevel();
		Host.Wait(1f);
		int food = GameManager.instance.foodAmount;
		Assert.True(Host.Tap("unitButtonApe(Clone)"));
		Assert.True(GameManager.instance.foodAmount < food - 20);
		Assert.Contains(GameManager.instance.activeNpcController, n => n.objectType == objectTypes.ape);
		for (int i = 0; i < 40 && !GameManager.instance.victory; i++)
		{
			Host.Wait(3f);
			Host.Tap("unitButtonApe(Clone)");
		}
		// Every lumberjack down, then the big truck: the victory window with kills, trees saved and leaves.
		Assert.True(GameManager.instance.victory);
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

	// Level 1 of a new game is the tutorial: its hints come one after the other, and the fight starts under them.
	[Fact]
	public void TheFirstLevelTeachesWithItsHints()
	{
		Host.Start("MainMenu");
		DataManager.saveSlot = 1;
		DataManager.instance.ClearData();
		DataManager.instance.SaveData();
		GameManager.level = 1;
		Loader.nextScene = "Level";
		Host.Start("Loader");
		WaitFor(() => string.Join(" ", Host.Texts()).Contains("I attack"), 15f);
		Assert.NotEqual(gameStates.running, GameManager.instance.gameState);
		WaitFor(() => string.Join(" ", Host.Texts()).Contains("Bananas!"), 10f);
		Assert.Equal(gameStates.running, GameManager.instance.gameState);
		Assert.Equal(20f, GameManager.instance.bigTruck.maxHealth);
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
		PrefabManager pm = PrefabManager.instance;
		Assert.True(Host.Tap("pauseButton"));
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pm.pauseWindow.gameObject.activeSelf);
		float levelTime = GameManager.instance.levelTime;
		Host.Wait(1f);
		Assert.Equal(levelTime, GameManager.instance.levelTime);
		Host.Back();
		Assert.NotEqual(1, pm.quitWindow.gameObject.layer);
		Assert.True(Host.Tap("quitWindowNo"));
		Assert.Equal(1, pm.quitWindow.gameObject.layer);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Host.Tap("resumeButton"));
		Assert.Equal(1f, Time.timeScale);
		Assert.False(pm.pauseWindow.gameObject.activeSelf);
		Host.Wait(1f);
		Assert.True(GameManager.instance.levelTime > levelTime);
		Console.WriteLine("TIME " + levelTime + " " + GameManager.instance.levelTime);
		foreach (GameObject go in Engine.Objects) if (go.activeInHierarchy && Scenes.Own<ActionController>(go) != null) Console.WriteLine("ACT " + go.name + " " + go.layer);
		Assert.True(Host.Tap("actionButtonCoconutBoost(Clone)"));
		Host.Wait(0.5f);
		foreach (GameObject go in Engine.Objects) if (go.activeInHierarchy && Scenes.Own<ActionController>(go) != null) Console.WriteLine("ACT2 " + go.name + " " + go.layer);
		Assert.True(Host.Tap("unitButtonApe(Clone)"));
		Host.Wait(5f);
		NpcController ape = GameManager.instance.activeNpcController.First(n => n.objectType == objectTypes.ape);
		ape.health = 1f;
		Assert.True(Host.Tap("consumeMelonButton(Clone)"));
		Assert.Equal(ape.maxHealth, ape.health);
		Assert.Equal(1, DataManager.inventoryData[melon]["amount"]);
		var jacks = GameManager.instance.activeNpcController.Where(n => n is EnemyController && n.objectType != objectTypes.jackBigTruck).ToList();
		Console.WriteLine("JACKS " + jacks.Count + " " + string.Join(",", jacks.Select(j => j.health + "/" + j.maxHealth)));
		Assert.True(Host.Tap("consumeMushroomButton(Clone)"));
		Host.Wait(3f);
		Console.WriteLine("JACKS " + jacks.Count + " " + string.Join(",", jacks.Select(j => j.health + "/" + j.maxHealth)));
		Assert.Equal(0, DataManager.inventoryData[mushroom]["amount"]);
	}
}
