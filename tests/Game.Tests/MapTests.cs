using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The map (MapMenu): level buttons by progress, the drag, the tutorial steps, the continents; the daily reward, the
// achievements, the map pop-ups; and the music setting.
public class MapTests : GameTest
{
	// Slot 1 through the loader, as after picking it in the main menu. The session's "just played a level" marks are
	// cleared, so no pop-up comes unless a test asks for one.
	static void OpenMap(int levelsPlayed = 0)
	{
		DataManager.saveSlot = 1;
		DataManager.playedALevel = levelsPlayed > 0;
		DataManager.playedALevelNum = levelsPlayed;
		DataManager.lastLevelVictory = true;
		DataManager.popUpDate = DateTime.MinValue;
		Loader.nextScene = "MapMenu";
		Host.Start("Loader");
		Host.Wait(2f);
	}

	// Gives slot 1 that progress (on the game's data as the main menu loads it for a picked slot), saves it and opens
	// the map.
	static void OpenMap(Action progress, int levelsPlayed = 0)
	{
		Host.Start("MainMenu");
		DataManager.saveSlot = 1;
		DataManager.instance.ClearData();
		progress();
		DataManager.instance.SaveData();
		OpenMap(levelsPlayed);
	}

	static void Done(params int[] levels)
	{
		foreach (int level in levels)
		{
			DataManager.levelDataList[level]["status"] = 1;
			DataManager.levelDataList[level]["percent"] = 100;
		}
	}

	// The level buttons the map built: level -> button.
	static Dictionary<int, ButtonController> LevelButtons()
	{
		Dictionary<int, ButtonController> buttons = new Dictionary<int, ButtonController>();
		foreach (KeyValuePair<Transform, ButtonController> entry in GuiManager.instance.buttonList)
		{
			if (entry.Key != null && entry.Value.buttonType == buttonTypes.levelSelect) buttons[entry.Value.buttonLevel] = entry.Value;
		}
		return buttons;
	}

	// A tap on that very button (several windows' buttons share a name) through the touch code.
	static void Press(Component button)
	{
		Assert.True(Host.Tap(button.gameObject), "no " + button.name);
	}

	[Fact]
	public void MapShowsTheLevelsOpenedByProgressAndIsDragged()
	{
		OpenMap(delegate { Done(1, 2, 3); DataManager.mapTutorial = 0; });
		Dictionary<int, ButtonController> buttons = LevelButtons();
		// Levels done and the one their path opens have buttons, on the button layer; the rest stay markers.
		Assert.Equal(new[] { 1, 2, 3, 4 }, buttons.Keys.OrderBy(k => k).ToArray());
		Assert.All(buttons.Values, b => Assert.Equal(GuiManager.instance.buttonLayer, b.gameObject.layer));
		Assert.Equal(1, PrefabManager.instance.mapButtons.Find("Level5").gameObject.layer);

		// A drag on the map moves it with the finger, within the drag limits.
		Transform map = PrefabManager.instance.map;
		Vector3 before = map.position;
		Vector3 from = GuiManager.instance.touchCamera.WorldToScreenPoint(new Vector3(-8.25f, -4.2f, 0f));
		from.z = 0f;
		Host.Drag(from, new Vector3(100f, 0f, 0f));
		Assert.True(map.position.x > before.x + 0.5f, "map x " + before.x + " -> " + map.position.x);
		Assert.Equal(before.y, map.position.y, 3);

		// The open level 4 is the level the game goes on to.
		Press(buttons[4]);
		Assert.Equal(4, GameManager.level);
	}

	[Fact]
	public void MapTutorialLeadsToLevelOneAndSkipsStepsAlreadyDone()
	{
		// A new slot is at step 1: the level buttons are out of reach and the map held, until the hint shows level 1.
		OpenMap();
		Assert.Equal(1, DataManager.mapTutorial);
		ButtonController level1 = LevelButtons()[1];
		Assert.Equal(30, level1.gameObject.layer);
		Assert.Equal(40, GuiManager.instance.dragLayer);
		Press(PrefabManager.instance.mapBackButton);
		Host.Wait(1f);
		Assert.Equal(GuiManager.instance.buttonLayer, level1.gameObject.layer);

		// Level 1 done, leaves spent on an upgrade and acorns bought: steps 2 and 3 are skipped, step 4 offers the map.
		OpenMap(delegate {
			Done(1);
			DataManager.mapTutorial = 2;
			DataManager.leafAmountAchieved = 20;
			DataManager.leafAmountSpent = 5;
			DataManager.acornAB = 700;
		});
		Assert.Equal(4, DataManager.mapTutorial);
		Assert.False(PrefabManager.instance.mapShopButton.buttonActive);
		// A button that is not active does nothing when tapped: the shop stays shut.
		Press(PrefabManager.instance.mapShopButton);
		Assert.False(GuiManager.instance.sWindowOpen);
		Assert.True(PrefabManager.instance.buyUnlockMapButton.buttonActive);
		// The offer, then its purchase: the first continent is bought and the tutorial goes on to the achievements.
		Press(PrefabManager.instance.buyUnlockMapButton);
		Assert.Equal(26, GuiManager.instance.buttonLayer);
		Press(PrefabManager.instance.buyUnlockMapItem);
		Assert.Equal(5, DataManager.mapTutorial);
		Assert.Equal(1, DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, 65)]["amount"]);
		// The bought continent's levels not yet reached (3 to 16) show as grey, locked markers.
		Assert.Equal(14, GameObject.Find("ContinentUnlockButtons").transform.childCount);
		Assert.Equal(new[] { 1, 2 }, LevelButtons().Keys.OrderBy(k => k).ToArray());
	}

	[Fact]
	public void ContinentsOpenWhenTheirLevelsAreDone()
	{
		int unlock = GameManager.IndexOfInt(DataManager.unlockList, (int)objectTypes.mapUnlock);
		// Levels up to 16 not all done: nothing is unlocked and the second continent stays hidden.
		OpenMap(delegate { Done(1, 2, 3); DataManager.mapTutorial = 0; });
		Assert.Equal(0, DataManager.unlockDataList[unlock]["amount"]);
		Assert.Null(GameObject.Find("ContinentUnlockButtons"));
		Assert.NotEqual(25, PrefabManager.instance.continent2.gameObject.layer);

		// All of them done: the first region counts as unlocked and level 17's button shows the second continent.
		OpenMap(delegate { Done(Enumerable.Range(0, 17).ToArray()); DataManager.mapTutorial = 0; });
		Assert.Equal(1, DataManager.unlockDataList[unlock]["amount"]);
		Assert.Contains(17, LevelButtons().Keys);
		Assert.Equal(25, PrefabManager.instance.continent2.gameObject.layer);
		Assert.NotEqual(25, PrefabManager.instance.continent3.gameObject.layer);
	}

	[Fact]
	public void DailyRewardIsClaimedOnceADayAndDoubled()
	{
		// Day 2 of the gifts (mushroom, time trick, 5 acorns, 5 leaves), with acorns enough to double it.
		OpenMap(delegate { Done(1); DataManager.mapTutorial = 0; DataManager.dailyRewardIndex = 1; DataManager.acornAB = 30; });
		DailyRewardManager daily = DailyRewardManager.instance;
		int mushrooms = DataManager.inventoryData[GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryMushroom)]["amount"];
		Assert.True(Host.Tap("dailyWindowButton"));
		Host.Wait(2f);
		Assert.True(GuiManager.instance.dailyWindowOpen);
		ButtonController today = null;
		foreach (KeyValuePair<Transform, ButtonController> entry in GuiManager.instance.buttonList)
		{
			if (entry.Key != null && entry.Key.name == "dailyItem(Clone)" && entry.Value.buttonActive) today = entry.Value;
		}
		Assert.NotNull(today);
		// Today's row pulses on its dark materials; once claimed it is back on its own.
		Host.Wait(1f);
		Assert.StartsWith("guiMaterial2Dark", today.thisMeshRenderer.sharedMaterials[0].name);
		Press(today);
		Assert.Equal(29, GuiManager.instance.buttonLayer);
		// Doubled for 20 acorns: each badge shows its own reward's amount doubled, in order.
		Press(daily.doublePayButton);
		List<string> badges = new List<string>();
		foreach (TextMesh text in daily.claimItemContainer.GetComponentsInChildren<TextMesh>()) badges.Add(text.text);
		Assert.Equal(new[] { "2", "2", "10", "10" }, badges.ToArray());
		Press(daily.claimAcceptButton);
		Assert.Equal(new[] { PrefabManager.instance.guiMaterial2, PrefabManager.instance.guiMaterial2Opaque }, today.thisMeshRenderer.sharedMaterials);
		Assert.Equal(2, DataManager.dailyRewardIndex);
		Assert.Equal(30 - 20 + 10, DataManager.acornAmount);
		Assert.Equal(mushrooms + 2, DataManager.inventoryData[GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryMushroom)]["amount"]);

		// Saved: a new load has the gift taken, and the next day's row waits for tomorrow.
		OpenMap();
		Assert.Equal(2, DataManager.dailyRewardIndex);
		Assert.Equal(10 + 10, DataManager.acornAmount);
		Assert.False(DataManager.instance.dbADateCheck());
		foreach (KeyValuePair<Transform, ButtonController> entry in GuiManager.instance.buttonList)
		{
			if (entry.Key != null && entry.Key.name == "dailyItem(Clone)") Assert.False(entry.Value.buttonActive);
		}
	}

	// A paid double with too few acorns opens the buy-acorns window over the daily window; its cancel closes it, and
	// the gift is still taken.
	[Fact]
	public void ADoubleWithTooFewAcornsLeavesTheGameTakingTaps()
	{
		OpenMap(delegate { Done(1); DataManager.mapTutorial = 0; DataManager.acornAB = 5; });
		Assert.True(Host.Tap("dailyWindowButton"));
		Host.Wait(2f);
		Assert.True(Host.Tap("dailyItem(Clone)"));
		Assert.True(Host.Tap("doublePayButton"));
		Assert.Contains(TextManager.GetText("not enough acorns"), Host.Texts());
		Assert.True(Host.Tap("windowBuyAcornCancel"));
		Assert.DoesNotContain(TextManager.GetText("not enough acorns"), Host.Texts());
		Assert.True(Host.Tap("claimAcceptButton"));
		Assert.Equal(1, DataManager.dailyRewardIndex);
		Assert.Equal(5 + 2, DataManager.acornAmount);
	}

	[Fact]
	public void ReachedAchievementIsClaimedIntoTheSavedAmounts()
	{
		// Level 1 done reaches "First Steps" (20 leaves, 5 acorns); the ape rescued "Clever Ape" alone: the hero is not
		// counted as a rescued animal ("Punching Gorilla"), nor the starting skill as an unlocked one ("Banana Magnet").
		OpenMap(delegate { Done(1); DataManager.mapTutorial = 0; DataManager.unitDataList[1]["lv"] = 1; });
		AchieveManager achieve = AchieveManager.instance;
		int leaves = DataManager.leafAmount;
		int acorns = DataManager.acornAmount;
		Assert.Equal(new[] { 1, 1, 0, 0 }, new[] { 0, 1, 2, 11 }.Select(i => AchieveManager.achievementStatus[i]).ToArray());
		Assert.True(Host.Tap("mapAchievementButton"));
		Host.Wait(2f);
		Assert.True(GuiManager.instance.aWindowOpen);
		ButtonController first = GuiManager.instance.buttonList.Values.First(b => b.buttonType == buttonTypes.aItem && b.aType == 0);
		Assert.Equal("Claim", first.aClaimButtonText.text);
		Press(first);
		Press(achieve.claimAcceptButton);
		Assert.Equal(2, AchieveManager.achievementStatus[0]);
		Assert.Equal(leaves + 20, DataManager.leafAmount);
		Assert.Equal(acorns + 5, DataManager.acornAmount);

		OpenMap();
		Assert.Equal(2, AchieveManager.achievementStatus[0]);
		Assert.Equal(leaves + 20, DataManager.leafAmount);
		Assert.Equal(acorns + 5, DataManager.acornAmount);
	}

	[Fact]
	public void MapPopUpsRateFacebookAndUnitOffer()
	{
		// Back from a won level with level 16 done: the rate window; a star, then "yes" opens the store's review page.
		OpenMap(delegate { Done(Enumerable.Range(1, 16).ToArray()); DataManager.mapTutorial = 0; DataManager.tooltipStatus[24] = 1; }, 2);
		Assert.Equal(26, PrefabManager.instance.rateSubmitYes.transform.parent.gameObject.layer);
		Assert.Contains(TextManager.GetText("please rate"), Host.Texts());
		Press(PrefabManager.instance.rateStars[4]);
		Assert.True(PrefabManager.instance.rateSubmitYes.gameObject.activeSelf);
		int urls = Application.openedURLs.Count;
		Press(PrefabManager.instance.rateSubmitYes);
		Assert.Equal(1, PrefabManager.instance.rateSubmitYes.transform.parent.gameObject.layer);
		Assert.Equal(DataManager.reviewURL, Application.openedURLs[urls]);
		Assert.Equal(-1, PlayerPrefs.GetInt("PopUpDate" + popUpTypes.rate, 0));

		// Level 9 done and no Facebook yet: the Facebook pop-up; its button turns Facebook on and asks for the login.
		OpenMap(2);
		Assert.True(GuiManager.instance.popUpShowing);
		Press(PrefabManager.instance.popUpButton);
		Assert.False(GuiManager.instance.popUpShowing);
		Assert.Equal(1, DataManager.settings["facebook"]);
		Assert.Equal(-1, PlayerPrefs.GetInt("PopUpDate" + popUpTypes.facebook, 0));

		// An animal far upgraded but not unlocked in the shop: its offer, which opens the shop at the animals.
		OpenMap(delegate { DataManager.unitDataList[1]["lv"] = 5; }, 2);
		Assert.True(GuiManager.instance.popUpShowing);
		Press(PrefabManager.instance.popUpButton);
		Host.Wait(1f);
		Assert.True(GuiManager.instance.sWindowOpen);
	}

	[Fact]
	public void WrapTextKeepsPunctuationWithTheWordBefore()
	{
		Host.Start("MainMenu");
		TextMesh text = new GameObject("wrapped").AddComponent<TextMesh>();
		// Lines of 10 characters: the comma would overflow, so "word" goes down with it, whole.
		GuiManager.WrapText(text, "aaa word ,", 9.5f);
		Assert.Equal("aaa \nword,", text.text);
		GuiManager.WrapText(text, "aaa bb cccc", 9.5f);
		Assert.Equal("aaa bb \ncccc", text.text);
		// Chinese is wrapped by characters, with no spaces between them.
		languages language = DataManager.language;
		try
		{
			DataManager.language = languages.cn;
			GuiManager.WrapText(text, "一二三四、", 4.5f);
			Assert.Equal("一二三\n四、", text.text);
		}
		finally
		{
			DataManager.language = language;
		}
	}
}
