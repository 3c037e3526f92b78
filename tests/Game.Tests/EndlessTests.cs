using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The survival (endless) mode, level 0: its button on the map once won at level 16, its clock and its lumberjack count
// in the level, the best time kept at the end of a run; and the lucky draw scene after some victories.
public class EndlessTests : GameTest
{
	// Slot 1 opened on the map (a new game), then the progress of a player past the tutorial, with level 16 (and the
	// survival mode, its reward) won or not, and every hint seen but the survival one.
	static void SavedProgress(bool survival, int bestTime = 0)
	{
		DataManager.saveSlot = 1;
		Loader.nextScene = "MapMenu";
		Host.Start("Loader");
		Host.Wait(1f);
		for (int level = 1; level <= (survival ? 16 : 15); level++) DataManager.levelDataList[level]["status"] = 1;
		DataManager.tutorialLevel = 2;
		DataManager.mapTutorial = 0;
		for (int i = 0; i < DataManager.tooltipStatus.Length; i++) DataManager.tooltipStatus[i] = i == 24 ? 0 : 2;
		if (survival) DataManager.specialUnlockDataList[GameManager.IndexOfInt(DataManager.specialUnlockList, 48)]["lv"] = 1;
		DataManager.endlessTimeScore = bestTime;
		DataManager.instance.SaveData();
	}

	// The endless level from its start: the camera's pan skipped with a touch, then on from the power-up choice.
	static void PlayEndless()
	{
		SkipLevelPan();
		Assert.True(Host.Tap("powerupNext"));
		Host.Wait(1f);
		Assert.Equal(gameStates.running, GameManager.instance.gameState);
	}

	// The digits shown in the survival clock's slots (the mesh of each slot on layer 25).
	static string Digits(params string[] slots)
	{
		Transform clock = GameObject.Find("UIEndlessTimerMesh").transform.parent;
		return string.Concat(slots.Select(slot => {
			Transform shown = clock.Find(slot).Cast<Transform>().SingleOrDefault(d => d.gameObject.layer == 25);
			return shown == null ? "" : shown.name.Substring("UIFoodNumber".Length, 1);
		}));
	}

	static string Clock()
	{
		return Digits("Number0", "Number1") + ":" + Digits("Number2", "Number3") + ":" + Digits("Number4", "Number5");
	}

	// A lumberjack's blow fells the home tree, which ends the run.
	static void HomeTreeFalls()
	{
		TreeController home = GameManager.instance.treeControllerTable.Values.Single(t => t.homeTree);
		NpcController jack = GameManager.instance.activeNpcController.First(n => n.enemyController != null);
		home.health = 1f;
		home.TakeDamage(jack);
		Host.Wait(6f);
	}

	[Fact]
	public void SurvivalButtonOpensOnceWonAndARunKeepsItsTime()
	{
		SavedProgress(false);
		Loader.nextScene = "MapMenu";
		Host.Start("Loader");
		Host.Wait(3f);
		Assert.False(Host.Tap("mapEndlessButton"));

		SavedProgress(true);
		Loader.nextScene = "MapMenu";
		Host.Start("Loader");
		Host.Wait(2f);
		// The survival hint points at the button, then the button starts the endless level.
		Assert.Contains(DataManager.tooltipText[24].Replace("\n", ""), string.Join("", Host.Texts()).Replace("\n", ""));
		Host.Wait(7f);
		Assert.True(Host.Tap("mapEndlessButton"));
		Host.Wait(2f);
		Assert.Equal("Level", Application.loadedLevelName);
		Assert.Equal(0, GameManager.level);

		PlayEndless();
		Host.Wait(4f);
		Assert.True(GameManager.instance.endlessTimer >= 3);
		Assert.Equal(new TimeSpan(0, 0, GameManager.instance.endlessTimer).ToString(), Clock());
		// A lumberjack knocked down counts on the clock's tally.
		Assert.Equal("0", Digits("Jack3", "Jack2", "Jack1", "Jack0"));
		Func<NpcController> firstJack = () => GameManager.instance.activeNpcController.FirstOrDefault(n => n.enemyController != null && n.objectType != objectTypes.jackBigTruck);
		for (int i = 0; i < 30 && firstJack() == null; i++) Host.Wait(0.5f);
		NpcController jack = firstJack();
		jack.Damage(jack.health + 1f, attackColors.red);
		Host.Wait(0.5f);
		Assert.Equal(1, GameManager.instance.enemiesKilled);
		Assert.Equal("1", Digits("Jack3", "Jack2", "Jack1", "Jack0"));
		HomeTreeFalls();
		int time = GameManager.instance.endlessTimer;
		Assert.True(time >= 3);
		Assert.Equal(time, DataManager.endlessTimeScore);
		Assert.Equal(time, DataManager.instance.GetSaveTable(1)["endlessScore"][0]);
		Assert.Contains(new TimeSpan(0, 0, time).ToString(), Host.Texts());
		Assert.Contains(TextManager.GetText("new highscore"), Host.Texts());
	}

	[Fact]
	public void SurvivalClockRunsPastADayAndABestTimeIsKeptUntilBeaten()
	{
		SavedProgress(true, 100000);
		GameManager.level = 0;
		Loader.nextScene = "Level";
		Host.Start("Loader");
		PlayEndless();
		// A day less two seconds run: the clock goes on to 24 hours, it does not wrap to 00:00:00.
		GameManager.instance.endlessTimer = 24 * 3600 - 2;
		Host.Wait(2.5f);
		int t = GameManager.instance.endlessTimer;
		Assert.True(t >= 24 * 3600);
		Assert.Equal(string.Format("{0:00}:{1:00}:{2:00}", t / 3600, t / 60 % 60, t % 60), Clock());
		// The run ends short of the best time (100000 s): the best time stays.
		HomeTreeFalls();
		Assert.Equal(100000, DataManager.endlessTimeScore);
		Assert.Equal(100000, DataManager.instance.GetSaveTable(1)["endlessScore"][0]);
		Assert.DoesNotContain(TextManager.GetText("new highscore"), Host.Texts());
		Assert.Contains(TextManager.GetText("time"), Host.Texts());
	}

	// A level won whose reward is an item (level 8: unlockKind 12), shown by the game's reveal (GuiManager.UnlockObject)
	// after the given wins, best percent and lumberjacks knocked down; the scene it leads to.
	static string AfterItemReward(int victories, int percent, int kills)
	{
		DataManager.saveSlot = 1;
		GameManager.level = 8;
		Loader.nextScene = "Level";
		Host.Start("Loader");
		Host.Wait(2f);
		DataManager.lastLevelVictory = true;
		DataManager.levelDataList[8]["victory"] = victories;
		DataManager.levelDataList[8]["percent"] = percent;
		GameManager.instance.enemiesKilled = kills;
		GuiManager.instance.StartCoroutine(GuiManager.instance.UnlockObject());
		Host.Wait(5f);
		return Application.loadedLevelName;
	}

	[Fact]
	public void ItemRewardLeadsToTheLuckyDrawOnlyOnItsRules()
	{
		SavedProgress(false);
		// A fifth win at 100 % with few lumberjacks knocked down goes back to the map.
		Assert.Equal("MapMenu", AfterItemReward(5, 100, 30));
		// Fewer than five wins short of 100 %, or more than 30 knocked down, lead to the draw.
		Assert.Equal("LuckyDraw", AfterItemReward(4, 90, 0));
		Assert.Equal("LuckyDraw", AfterItemReward(5, 100, 31));
	}
}
