/// <summary>
/// The hints of GuiManager.ShowTooltip; the number indexes DataManager.tooltipText and
/// DataManager.tooltipStatus, and the files also start hints by these numbers (0 first map step,
/// 2 and 7 the two tutorial levels, 15/16 select hints, 20/26/28/34/35 map tutorial steps, 23
/// endless level, 24 survival, 25 upgrade hint, 33 camera, 36 power-up select, 38 consume, 39
/// event icon). The chained steps take the text that tells of them: 18 the map's hand on level 1
/// ("...let's go!"), 9 the acorn, 29 after it ("Got the acorn!..."), 6 the second pass's free walk
/// ("...collect more food to call our friends."), 37 "Tap the screen to continue.".
/// </summary>
public enum tooltipTypes
{
	cameraZoom = 0,
	unitSelectSlots = 1,
	twoGoals = 2,
	keepTruckIntact = 3,
	useNew2 = 4,
	keepCoconuts = 6,
	selectAndPlaceUnits = 7,
	useFood = 8,
	getAcorn = 9,
	powerupsResultSetPos = 10,
	mapShop = 11,
	mapHand = 12,
	mapSelect = 13,
	inventory = 14,
	selectFirstUnits = 15,
	actionInventory = 16,
	unitInventory = 17,
	fingerMove = 18,
	powerupsInventory = 19,
	mapUpgradeAcorn = 20,
	mapEndButton = 21,
	dailyButton = 22,
	endlessPowerups = 23,
	mapStartHere = 24,
	mapBtn = 25,
	mapUpgradeGoals = 26,
	mapSAnimals = 28,
	pointReached = 29,
	inLevelColaBoost = 30,
	pumpUpSkill = 31,
	inLevelCamera = 33,
	mapContinents = 34,
	mapAchievements = 35,
	inLevelBurger = 36,
	continuePhase = 37,
	inLevelConsumebles = 38,
	inLevelTimer = 39
}
