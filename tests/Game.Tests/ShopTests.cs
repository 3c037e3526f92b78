using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SmartIAPLib;
using UnityEngine;
using Xunit;

// The map's upgrade window (leaves, acorns, resets) and the shops: items, units and specials for acorns, the
// real-money packs the store stand-in answers unpaid, the "not enough acorns" windows.
public class ShopTests : GameTest
{
	// Slot 1 with level 1 cleared (no map tutorial) and the given acorns and leaves, opened through the loader.
	static void OpenMap(int acorns, int leaves = 0)
	{
		DataManager.saveSlot = 1;
		DataManager.playedALevel = false;
		Loader.nextScene = "MapMenu";
		Host.Start("Loader");
		Host.Wait(2f);
		DataManager.levelDataList[1]["status"] = 1;
		DataManager.levelDataList[1]["percent"] = 100;
		DataManager.mapTutorial = 0;
		DataManager.acornAC = acorns;
		DataManager.leafAmountAchieved = leaves;
		DataManager.instance.SaveData();
		Loader.nextScene = "MapMenu";
		Host.Start("Loader");
		Host.Wait(2f);
		Assert.Equal("MapMenu", Application.loadedLevelName);
	}

	static void TapAndWait(string name, float seconds = 0.5f)
	{
		Assert.True(Host.Tap(name), "no active " + name);
		Host.Wait(seconds);
	}

	static int Unlocked(objectTypes type) => DataManager.unlockDataList[Array.IndexOf(DataManager.unlockList, (int)type)]["amount"];
	static int Owned(objectTypes type) => DataManager.inventoryData[Array.IndexOf(DataManager.inventoryList, (int)type)]["amount"];
	static int UnitLevel(objectTypes type) => DataManager.unitDataList[Array.IndexOf(DataManager.unitList, (int)type)]["lv"];
	static ButtonController Item(objectTypes type) => GuiManager.instance.sItemList.First(b => b.objectType == type && b.transform.IsChildOf(PrefabManager.instance.sWindow));
	static bool Shown(Component c) => c.gameObject.layer != 1 && c.gameObject.activeInHierarchy;

	[Fact]
	public void UpgradeWindowUpgradesWithLeavesUnlocksWithAcornsAndResets()
	{
		OpenMap(acorns: 400, leaves: 100);
		TapAndWait("mapUpgradeButton", 3f);
		Assert.True(GuiManager.instance.upgradeWindowOpen);

		// The hero (shown first) goes from level 1 to 3 for 12 + 24 leaves.
		TapAndWait("upgradeButtonController");
		TapAndWait("upgradeButtonController");
		Assert.Equal(3, UnitLevel(objectTypes.player));
		Assert.Equal(64, DataManager.leafAmount);
		Assert.Contains("64", Host.Texts());

		// The ape is unlocked for its 60 acorns, then its first elite star bought for 260.
		TapAndWait("unitButtonApe(Clone)");
		Assert.Contains("Clever Ape", Host.Texts());
		TapAndWait("upgradeButtonController");
		Assert.Equal(1, UnitLevel(objectTypes.ape));
		Assert.Equal(340, DataManager.acornAmount);
		// (The star's button wakes when the animal is shown again.)
		TapAndWait("unitButtonGorilla(Clone)");
		TapAndWait("unitButtonApe(Clone)");
		TapAndWait("sUnitBuyButton");
		Assert.Equal(1, Unlocked(objectTypes.ape));
		Assert.Equal(80, DataManager.acornAmount);
		// A skill has no such star: the animal's button goes with it.
		TapAndWait("upgradeTabActions");
		Assert.False(PrefabManager.instance.sUnitBuyButton.gameObject.activeSelf);
		TapAndWait("upgradeTabUnits");

		// The reset (a new game has one) gives the hero's leaves back and uses the reset up.
		TapAndWait("unitButtonPlayer(Clone)");
		TapAndWait("upgradeResetButton");
		Assert.Contains(TextManager.GetText("reset upgrades question").Replace("\n", " / "), Host.Describe());
		TapAndWait("upgradeResetConfirm");
		Assert.Equal(1, UnitLevel(objectTypes.player));
		Assert.Equal(100, DataManager.leafAmount);
		Assert.Equal(0, Unlocked(objectTypes.upgradeReset));

		// Closing the window saves; the slot read back holds it all.
		TapAndWait("upgradeDone", 3f);
		Assert.False(GuiManager.instance.upgradeWindowOpen);
		Loader.nextScene = "MapMenu";
		Host.Start("Loader");
		Host.Wait(2f);
		Assert.Equal(1, UnitLevel(objectTypes.ape));
		Assert.Equal(1, Unlocked(objectTypes.ape));
		Assert.Equal(80, DataManager.acornAmount);
		Assert.Equal(100, DataManager.leafAmount);
		Assert.Equal(0, Unlocked(objectTypes.upgradeReset));
	}

	[Fact]
	public void ShopSellsItemsUnitsAndSpecialsForAcorns()
	{
		OpenMap(acorns: 1000);
		TapAndWait("mapShopButton", 3f);
		Assert.True(GuiManager.instance.sWindowOpen);
		Assert.Contains("5 Melon Mend", Host.Texts());

		// An item: the confirm window asks, the buy button pays.
		TapAndWait("inventoryMelonItem");
		Assert.Contains("Buy 5 Melon Mend for 100 acorns?", Host.Texts());
		TapAndWait("sConfirmBuy");
		Assert.Equal(5, Owned(objectTypes.inventoryMelon));
		Assert.Equal(900, DataManager.acornAmount);
		Assert.Equal("5", Item(objectTypes.inventoryMelon).sAmount.text);

		// A unit (the hero's cap) from the animals tab.
		TapAndWait("sTabUnits");
		Assert.Contains("Lumber Cap", Host.Texts());
		TapAndWait("playerCapItem");
		Assert.Contains("Buy Lumber Cap for 50 acorns?", Host.Texts());
		TapAndWait("sConfirmBuy");
		Assert.Equal(1, Unlocked(objectTypes.playerCap));
		Assert.Equal(850, DataManager.acornAmount);

		// A special: its level goes up and its next level costs more (price times one plus the levels bought).
		TapAndWait("sTabSpecials");
		TapAndWait("foodTimeItem");
		Assert.Contains("Upgrade Production Rate for 10 acorns?", Host.Texts());
		TapAndWait("sConfirmBuy");
		Assert.Equal(1, Unlocked(objectTypes.foodTime));
		Assert.Equal(840, DataManager.acornAmount);
		Assert.Equal("Level 2", Item(objectTypes.foodTime).sAmount.text);
		Assert.Equal("20", Item(objectTypes.foodTime).sp.text);

		// The cancel button buys nothing.
		TapAndWait("foodTimeItem");
		TapAndWait("sConfirmCancel");
		Assert.Equal(840, DataManager.acornAmount);
		Assert.False(Shown(PrefabManager.instance.sConfirmText));
		Assert.Contains("840", Host.Texts());

		// What was bought and spent is kept: a new run loads the slot as this one left it.
		Engine.Reset();
		DataManager.acornAS = 0;
		Loader.nextScene = "MapMenu";
		Host.Start("Loader");
		Host.Wait(2f);
		Assert.Equal(840, DataManager.acornAmount);
		Assert.Equal(5, Owned(objectTypes.inventoryMelon));
	}

	// A real-money pack is ordered from the store, which answers it unpaid: no acorns, the store's failure shown.
	[Fact]
	public void ARealMoneyPackIsAnsweredUnpaid()
	{
		OpenMap(acorns: 30);
		int orders = SmartIAP.Orders.Count;
		TapAndWait("mapAcornAmountButton", 1f);
		Assert.True(GuiManager.instance.shopAcornWindow.windowOpen);
		TapAndWait("acorn800");

		Assert.Equal(orders + 1, SmartIAP.Orders.Count);
		Assert.Equal("acorn800", SmartIAP.Orders.Last().Sku);
		Assert.False(SmartIAP.Orders.Last().Paid);
		Assert.Equal(30, DataManager.acornAmount);
		Assert.Equal(0, DataManager.acornAB);
		Assert.Contains(TextManager.GetText("connect to store failed").Replace("\n", " / "), Host.Describe());
		Assert.False(Shown(PrefabManager.instance.sWaitText));

		// Retry asks the store again, and is answered the same way.
		TapAndWait("sFailedRetry");
		Assert.Equal(orders + 2, SmartIAP.Orders.Count);
		Assert.False(SmartIAP.Orders.Last().Paid);
		Assert.Equal(30, DataManager.acornAmount);
		Assert.True(Shown(PrefabManager.instance.sFailedText));
		TapAndWait("sFailedClose");
		Assert.False(Shown(PrefabManager.instance.sFailedText));
		Assert.Equal(26, GuiManager.instance.buttonLayer);
	}

	// A paid order is granted only once the store's server has verified it (SManager.Sver sets gotSver): until then
	// the game keeps waiting (it gives up after 100 seconds with the "could not verify" window) and grants nothing.
	[Fact]
	public void APaidOrderIsNotGrantedWithoutTheStoresVerification()
	{
		OpenMap(acorns: 30);
		TapAndWait("mapShopButton", 3f);
		SmartIAP.TestPaysNext = true;
		TapAndWait("bagBundleOItem", 3f);
		Assert.Equal("bagBundleO", SmartIAP.Orders.Last().Sku);
		Assert.True(SmartIAP.Orders.Last().Paid);
		Assert.True(SManager.gotVer);
		Assert.False(SManager.gotSver);
		Assert.True(Shown(PrefabManager.instance.sWaitText));
		Assert.All(DataManager.inventoryData, item => Assert.Equal(0, item["amount"]));
		Assert.Equal(30, DataManager.acornAmount);
	}

	// The game asks the data server for the store's price data once a run (the copies of DataManager in later
	// scenes do not ask again); the maker's server is not here, so the shop keeps its built-in prices.
	[Fact]
	public void ThePriceDataIsAskedForOnceAndWithoutAnAnswerThePricesAreBuiltIn()
	{
		OpenMap(acorns: 30);
		WWW request = Assert.Single(WWW.requests);
		Assert.Contains("?bv=" + DataManager.version + "&", request.url);
		Assert.EndsWith("&iv=" + DataManager.invVersion, request.url);
		Assert.True(System.Threading.SpinWait.SpinUntil(() => request.isDone, 10000));
		Assert.NotNull(request.error);
		TapAndWait("mapShopButton", 3f);
		Assert.Equal("$0.99", Item(objectTypes.bagBundleO).sp.text);
	}

	// Too few acorns: in the shop the confirm window says so and offers the acorn shop instead of the buy button;
	// elsewhere (an unlock in the upgrade window) the buy-acorns window shows. Nothing is spent either way.
	[Fact]
	public void NotEnoughAcornsShowsItsWindow()
	{
		OpenMap(acorns: 30);
		TapAndWait("mapShopButton", 3f);
		TapAndWait("inventoryMelonItem");
		Assert.Contains(TextManager.GetText("not enough acorns"), Host.Texts());
		Assert.Equal(1, PrefabManager.instance.sConfirmBuy.gameObject.layer);
		Assert.True(Shown(PrefabManager.instance.sConfirmBuyAcorn));
		TapAndWait("sConfirmBuyAcorn", 1f);
		Assert.True(GuiManager.instance.shopAcornWindow.windowOpen);
		Assert.False(Shown(PrefabManager.instance.sConfirmText));
		Assert.Equal(0, Owned(objectTypes.inventoryMelon));
		Host.Back();
		Assert.False(GuiManager.instance.shopAcornWindow.windowOpen);
		TapAndWait("sDoneButton", 3f);
		Assert.False(GuiManager.instance.sWindowOpen);

		TapAndWait("mapUpgradeButton", 3f);
		TapAndWait("unitButtonApe(Clone)");
		TapAndWait("upgradeButtonController");
		Assert.True(Shown(PrefabManager.instance.windowBuyAcorn));
		Assert.Equal(0, UnitLevel(objectTypes.ape));
		TapAndWait("windowBuyAcorn", 1f);
		Assert.False(Shown(PrefabManager.instance.windowBuyAcorn));
		Assert.True(GuiManager.instance.shopAcornWindow.windowOpen);
		Assert.Equal(30, DataManager.acornAmount);
	}

	// GuiManager.UpgradeWindow.cs: the level label under the portrait is the translated one (it was overwritten with the
	// English "Level" each time the details were shown).
	[Fact]
	public void UpgradeWindowShowsTheTranslatedLevelLabel()
	{
		Action restore = KeepEnglishTexts();
		try
		{
			DataManager.language = languages.cn;
			OpenMap(acorns: 0);
			TapAndWait("mapUpgradeButton", 3f);
			Assert.Equal("等级", PrefabManager.instance.upgradeLevelText.text);
			Assert.Contains("等级", Host.Texts());
		}
		finally
		{
			restore();
		}
	}
}
