using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The pick screen before a level (the Level scene as gameScenes.selectMenu): animals and skills picked onto the bars,
// slots bought with acorns, the power-up choice, and on into the level.
public class PickTests : GameTest
{
	// Slot 1 opened on the map (a new game), then the progress of a player who has found the ape, the gorilla and the
	// crocodile, and two skills besides the coconut boost; the first-time pick and power-up hints are seen; then level 2.
	static void OpenPickScreen(int[] units, int[] actions, int acorns = 0)
	{
		DataManager.saveSlot = 1;
		Loader.nextScene = "MapMenu";
		Host.Start("Loader");
		Host.Wait(1f);
		Assert.Equal("MapMenu", Application.loadedLevelName);
		foreach (int t in new[] { 14, 1, 5 }) DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, t)]["lv"] = 1;
		foreach (int t in new[] { 17, 20 }) DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, t)]["lv"] = 1;
		DataManager.tooltipStatus[15] = 1;
		DataManager.tooltipStatus[16] = 1;
		DataManager.tooltipStatus[36] = 1;
		Array.Copy(units, DataManager.selectedUnits, units.Length);
		Array.Copy(actions, DataManager.selectedActions, actions.Length);
		DataManager.acornAC = acorns;
		DataManager.instance.UpdateAcornAmount(false);
		GameManager.level = 2;
		Loader.nextScene = "Level";
		Host.Start("Loader");
		// The level is built behind the loading screen, the camera pans over it, then the animal window comes in.
		WaitFor(() => GuiManager.instance != null && Host.Texts().Contains("CHOOSE ANIMALS"), 10f);
		// Taps count once the window has settled (GuiManager.ToggleSelectWindow holds the buttons' layer until then).
		Host.Wait(1f);
		Assert.Equal(gameScenes.selectMenu, GameManager.instance.gameScene);
	}

	static void WaitFor(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.25f) Host.Wait(0.25f);
		Assert.True(done());
	}

	// The empty slot frames of the skill bar and of the animal bar.
	static int[] SlotFrames()
	{
		return Engine.Objects.Where(o => o.name == "EmptySelectedButtons").Select(o => o.transform.childCount).OrderBy(n => n).ToArray();
	}

	static int OnBar(buttonTypes type)
	{
		return GuiManager.instance.buttonList.Values.Count(b => b != null && b.gameObject.activeInHierarchy && b.buttonType == type);
	}

	// The active button of that type and kind (the pick windows and bars hold copies of one prefab).
	static ButtonController Button(buttonTypes type, objectTypes objectType = 0)
	{
		return GuiManager.instance.buttonList.Values.Single(b => b != null && b.gameObject.activeInHierarchy && b.buttonType == type
			&& (objectType == 0 || b.objectType == objectType));
	}

	// A press and release at the button's screen point, through the game's touch code.
	static void Tap(ButtonController button)
	{
		Vector3 point = GuiManager.instance.touchCamera.WorldToScreenPoint(button.GetComponent<Collider>().bounds.center);
		Input.SetMouse(new Vector3(point.x, point.y, 0f), true);
		Host.Wait(0.1f);
		Input.SetMouse(new Vector3(point.x, point.y, 0f), false);
		Host.Wait(0.1f);
	}

	static List<int> Picks(int[] picks) { return picks.Where(p => p != 0).ToList(); }

	[Fact]
	public void PickedAnimalsSkillsAndPowerUpGoIntoTheLevel()
	{
		OpenPickScreen(new[] { 14, 0, 0, 0, 0, 0 }, new[] { 31, 0, 0 }, 40);
		int burger = GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryBurger);
		DataManager.inventoryData[burger]["amount"] = 1;

		Tap(Button(buttonTypes.unitSelect, objectTypes.gorilla));
		Tap(Button(buttonTypes.unitDeSelect, objectTypes.ape));
		Assert.Equal(new List<int> { 1 }, Picks(DataManager.selectedUnits));
		Assert.True(Button(buttonTypes.unitSelect, objectTypes.ape).buttonActive);

		Tap(Button(buttonTypes.selectContinue));
		WaitFor(() => Host.Texts().Contains("CHOOSE SKILLS") && !Host.Texts().Contains("CHOOSE ANIMALS"), 3f);
		Host.Wait(1f);
		Tap(Button(buttonTypes.actionSelect, objectTypes.placeApeCoconut));
		Assert.Equal(new List<int> { 31, 17 }, Picks(DataManager.selectedActions));

		Tap(Button(buttonTypes.selectContinue));
		WaitFor(() => PrefabManager.instance.powerupNext.gameObject.layer == 25, 10f);
		// The loading screen fades out from over the power-up window.
		Host.Wait(2f);
		Assert.Equal(gameScenes.level, GameManager.instance.gameScene);
		// The picks are saved as the level starts.
		Assert.Equal(new List<int> { 0, 1, 0, 0, 0, 0 }, DataManager.instance.GetSaveTable(1)["selectedUnits"]);

		// The power-up choice: the owned burger is chosen, a time trick is bought for 40 acorns and chosen; the level
		// runs with both, used up.
		Assert.True(Host.Tap("inventoryBurger"));
		Assert.True(Host.Tap("inventoryBlueJelly"));
		Assert.Equal(0, DataManager.acornAmount);
		Assert.True(Host.Tap("powerupNext"));
		WaitFor(() => GameManager.instance.gameState == gameStates.running, 3f);
		Assert.Equal(0, DataManager.inventoryData[burger]["amount"]);
		Assert.Equal(0, DataManager.inventoryData[GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryBlueJelly)]["amount"]);
		Assert.Equal(new[] { 1, 1, 0, 0 }, DataManager.lastUsedPowerUps);
		Assert.Equal(new[] { 1 }, GuiManager.instance.selectedUnitButtonTable.Keys.ToArray());
	}

	[Fact]
	public void ASlotIsBoughtWithAcornsAndWithoutThemTheBuyAcornsWindowShows()
	{
		OpenPickScreen(new[] { 14, 1, 0, 0, 0, 0 }, new[] { 31, 0, 0 }, 700);
		Assert.Equal(new[] { 2, 4 }, SlotFrames());
		Tap(GuiManager.instance.buttonList.Values.Single(b => b != null && b.gameObject.activeInHierarchy && b.buttonType == buttonTypes.buySlot && b != PrefabManager.instance.buySlotButton && b.objectKind == objectKinds.unit));
		// 650 acorns: the bar has a fifth slot, the picks are back on it, and the purchase is saved with the game.
		Assert.Equal(new[] { 2, 5 }, SlotFrames());
		Assert.Equal(50, DataManager.acornAmount);
		Assert.Equal(2, OnBar(buttonTypes.unitDeSelect));
		Assert.Equal(1, DataManager.instance.GetSaveTable(1)["unlockAmount"][GameManager.IndexOfInt(DataManager.unlockList, 63)]);
		Assert.Equal(650, DataManager.instance.GetSaveTable(1)["acornAS"][0]);
		// The rebuilt bar's picks can be taken off again.
		Tap(Button(buttonTypes.unitDeSelect, objectTypes.ape));
		Assert.Equal(new[] { 0, 1, 0, 0, 0, 0 }, DataManager.selectedUnits);
		Assert.Equal(1, OnBar(buttonTypes.unitDeSelect));
		Assert.True(Button(buttonTypes.unitSelect, objectTypes.ape).buttonActive);

		// A skill slot costs 950: the buy-acorns window shows and nothing is bought.
		Tap(Button(buttonTypes.selectContinue));
		WaitFor(() => Host.Texts().Contains("CHOOSE SKILLS"), 3f);
		Host.Wait(1f);
		Tap(GuiManager.instance.buttonList.Values.Single(b => b != null && b.gameObject.activeInHierarchy && b.buttonType == buttonTypes.buySlot && b != PrefabManager.instance.buySlotButton && b.objectKind == objectKinds.action));
		Assert.Equal(27, PrefabManager.instance.windowBuyAcorn.transform.parent.gameObject.layer);
		Assert.Equal(50, DataManager.acornAmount);
		Assert.Equal(new[] { 2, 5 }, SlotFrames());
	}

	// Saved picks are cleaned (an animal not owned, or picked twice, is dropped; gaps stay) and each comes on the bar
	// once, also behind a gap (GuiManager.SelectWindows.cs UnitSelectBarAdd / ActionSelectBarAdd).
	[Fact]
	public void RestoredPicksComeOnTheBarsOnce()
	{
		OpenPickScreen(new[] { 26, 1, 1, 5, 0, 0 }, new[] { 0, 17, 0 });
		Assert.Equal(new[] { 0, 1, 0, 5, 0, 0 }, DataManager.selectedUnits);
		Assert.Equal(2, OnBar(buttonTypes.unitDeSelect));
		Assert.Equal(new[] { 0, 17, 0 }, DataManager.selectedActions);
		Assert.Equal(1, OnBar(buttonTypes.actionDeSelect));
	}
}
