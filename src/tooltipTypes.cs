/// <summary>
/// The hints of GuiManager.ShowTooltip; the number indexes DataManager.tooltipText and
/// DataManager.tooltipStatus, and the files also start hints by these numbers (0 first map step,
/// 2 and 7 the two tutorial levels, 15/16 select hints, 20/26/28/34/35 map tutorial steps, 23
/// endless level, 24 survival, 25 upgrade hint, 33 camera, 36 power-up select, 38 consume, 39
/// event icon).
/// </summary>
public enum tooltipTypes
{
	cameraZoom = 0,
	fingerMove = 1,
	twoGoals = 2,
	keepTruckIntact = 3,
	useNew2 = 4,
	getAcorn = 5,
	pointReached = 6,
	selectAndPlaceUnits = 7,
	useFood = 8,
	keepCoconuts = 9,
	continuePhase = 10,
	mapShop = 11,
	mapHand = 12,
	mapSelect = 13,
	inventory = 14,
	selectFirstUnits = 15,
	actionInventory = 16,
	unitInventory = 17,
	unitSelectSlots = 18,
	powerupsInventory = 19,
	mapUpgradeAcorn = 20,
	mapEndButton = 21,
	dailyButton = 22,
	endlessPowerups = 23,
	mapStartHere = 24,
	mapBtn = 25,
	mapUpgradeGoals = 26,
	mapSAnimals = 28,
	inLevelColaBoost = 30,
	pumpUpSkill = 31,
	inLevelCamera = 33,
	mapContinents = 34,
	mapAchievements = 35,
	inLevelBurger = 36,
	powerupsResultSetPos = 37,
	inLevelConsumebles = 38,
	inLevelTimer = 39
}
