/*
 * Keeps the table of achievements, decides from the game's saved counters which ones are reached,
 * and runs the map's achievement list and its claim popup. CheckAStatus checks one category and
 * PrepareAWindow checks all of them. Both go through CheckIndex, which compares GetValue with each
 * goal, moves status 0 to 1, reports the type to ScoreManager and refreshes the matching row in
 * itemTable if one exists. CreateList rebuilds the rows for the current tab. Pressing a reached
 * row calls ToggleClaimWindow, which sets claimIndex, claimLeaf and claimAcorn; DoubleReward and
 * Claim then read those values. Claim moves status 1 to 2, pays the reward, hides the popup and
 * saves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The achievements window of the map. Each achievement is reached when its condition, read from
/// the game's data (DataManager), meets its goal; a reached one is then claimed in the claim
/// window for its leaves and acorns, which the pay button doubles for acorns. achievementStatus
/// (0 not reached, 1 reached, 2 claimed) is saved with the game's data by DataManager.
/// </summary>
public class AchieveManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake. The static methods test it for null, so CheckAStatus and CheckIndex still
	/// update achievementStatus when no window component exists and only skip the row and
	/// notification updates.
	/// </summary>
	internal static AchieveManager instance;

	/// <summary>
	/// Faded in and out by GuiManager.ToggleWindow, and its localScale.y scales the drag limit in
	/// GetDragLimit.
	/// </summary>
	public Transform window;
	/// <summary>
	/// Only its material colour is used: PrepareAWindow sets it to brown each time the window is
	/// prepared.
	/// </summary>
	public Renderer title;
	// The rows hang under itemContainer, whose parent is dragged.
	public Transform itemContainer;
	// Row prefab: textMesh (title), textMesh2 (text), aClaimButtonText, thisMesh4 (claim mark).
	public ButtonController achievementItem;
	/// <summary>
	/// The popup is shown by moving it to the popup layer in ToggleClaimWindow and hidden by moving
	/// it to layer 1 in HideClaimWindow.
	/// </summary>
	public Transform claimWindow;
	/// <summary>
	/// Each time the popup opens, the reward icons and amount texts under it are trashed and built
	/// again.
	/// </summary>
	public Transform claimItemContainer;
	public ButtonController claimAcceptButton;
	/// <summary>
	/// Enabled only when an ad reward is ready. DoubleReward disables both double buttons, so a
	/// reward can be doubled once per opening.
	/// </summary>
	public ButtonController doubleFreeButton;
	public ButtonController doublePayButton;
	public ButtonController closeButton;
	// Tab 0 lists the achievements still to claim, tab 1 those claimed.
	public ButtonController[] tabControllers = new ButtonController[0];
	// Opens the achievements of the signed-in online service (ScoreManager).
	public ButtonController tabOnline;
	public TextMesh leafAmount;
	public TextMesh acornAmount;

	// Conditions: what each achievement's "goal" is compared with.
	const int levelDone = 0;        // level "arg" finished (1) or not (0)
	const int unitsUnlocked = 1;    // animals unlocked
	const int actionsUnlocked = 2;  // skills unlocked
	const int enemiesKilled = 3;    // lumberjacks knocked down in all
	const int leavesSaved = 4;      // leaves collected in all
	const int treesSaved = 5;       // trees saved in all
	const int levelsDone = 6;       // every level finished (1) or not (0)
	/// <summary>
	/// For example, goal 300 in entry 35 is 5 × 60 seconds and goal 3600 in entry 39 is one hour.
	/// </summary>
	const int survivalTime = 7;     // longest survival run, in seconds
	const int survivalGames = 8;    // survival runs played
	const int survivalKills = 9;    // lumberjacks knocked down in the survival mode
	const int foodSaved = 10;       // most food left at the end of a fight
	/// <summary>
	/// "arg" is used as an index into DataManager.inventoryData; past its length GetValue returns
	/// 0.
	/// </summary>
	const int itemsBought = 11;     // bought of inventory item number "arg"
	const int unitsMax = 12;        // every animal at the top level (1) or not (0)
	const int actionsMax = 13;      // every skill at the top level (1) or not (0)
	const int resetsUsed = 14;      // upgrade resets used
	/// <summary>
	/// "arg" is an unlock type looked up in DataManager.unlockList, such as 65 for entry 62 and 63
	/// for entry 63.
	/// </summary>
	const int unlockFull = 15;      // unlock "arg" bought up to its max (1) or not (0)
	const int specialsUnlocked = 16; // every special skill unlocked (1) or not (0)
	const int acornsSpent = 17;     // acorns spent

	/// <summary>
	/// The achievements in the order of the list; their types (the numbers ScoreManager reports
	/// them by) are in achievementList at the same index. "cat" is the number CheckAStatus checks
	/// them by. TextManager.SetLanguage writes the translated "title" and "text".
	/// </summary>
	internal static Hashtable[] achievementDataList = new Hashtable[]{
		new Hashtable(){ {"title", "First Steps"}, {"text", "Finish the tutorial level."}, {"cat", (int)achievementTypes.tShield}, {"cond", levelDone}, {"arg", 1}, {"goal", 1}, {"leaf", 20}, {"acorn", 5} }, //0
		new Hashtable(){ {"title", "Clever Ape"}, {"text", "Rescue the Clever Ape."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", unitsUnlocked}, {"arg", 0}, {"goal", 1}, {"leaf", 20}, {"acorn", 2} }, //1
		new Hashtable(){ {"title", "Punching Gorilla"}, {"text", "Rescue the Punching Gorilla."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", unitsUnlocked}, {"arg", 0}, {"goal", 2}, {"leaf", 20}, {"acorn", 2} }, //2
		new Hashtable(){ {"title", "Swift-Claw Tiger"}, {"text", "Rescue the Swift-Claw Tiger."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", unitsUnlocked}, {"arg", 0}, {"goal", 3}, {"leaf", 20}, {"acorn", 2} }, //3
		new Hashtable(){ {"title", "Sneaky Crocodile"}, {"text", "Rescue the Sneaky Crocodile."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", unitsUnlocked}, {"arg", 0}, {"goal", 4}, {"leaf", 20}, {"acorn", 2} }, //4
		new Hashtable(){ {"title", "Spitting Cobra"}, {"text", "Rescue the Spitting Cobra."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", unitsUnlocked}, {"arg", 0}, {"goal", 5}, {"leaf", 20}, {"acorn", 2} }, //5
		new Hashtable(){ {"title", "Sandbag Panda"}, {"text", "Rescue the Sandbag Panda."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", unitsUnlocked}, {"arg", 0}, {"goal", 6}, {"leaf", 20}, {"acorn", 2} }, //6
		new Hashtable(){ {"title", "Big-Foot Kangaroo"}, {"text", "Rescue the Big-Foot Kangaroo."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", unitsUnlocked}, {"arg", 0}, {"goal", 7}, {"leaf", 20}, {"acorn", 2} }, //7
		new Hashtable(){ {"title", "Spirit Stag"}, {"text", "Rescue the Spirit Stag."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", unitsUnlocked}, {"arg", 0}, {"goal", 8}, {"leaf", 20}, {"acorn", 2} }, //8
		new Hashtable(){ {"title", "Roaring Lion"}, {"text", "Rescue the Roaring Lion."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", unitsUnlocked}, {"arg", 0}, {"goal", 9}, {"leaf", 20}, {"acorn", 2} }, //9
		new Hashtable(){ {"title", "Rhino Tank 3000"}, {"text", "Rescue the Rhino Tank 3000."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", unitsUnlocked}, {"arg", 0}, {"goal", 10}, {"leaf", 20}, {"acorn", 2} }, //10
		new Hashtable(){ {"title", "Banana Magnet"}, {"text", "Unlock the Banana Magnet."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", actionsUnlocked}, {"arg", 0}, {"goal", 1}, {"leaf", 20}, {"acorn", 2} }, //11
		new Hashtable(){ {"title", "Coconut Bombs"}, {"text", "Unlock the Coconut Bombs."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", actionsUnlocked}, {"arg", 0}, {"goal", 2}, {"leaf", 20}, {"acorn", 2} }, //12
		new Hashtable(){ {"title", "Suspicious Brew"}, {"text", "Unlock the Suspicious Brew."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", actionsUnlocked}, {"arg", 0}, {"goal", 3}, {"leaf", 20}, {"acorn", 2} }, //13
		new Hashtable(){ {"title", "Bamboo Sticks"}, {"text", "Unlock the Bamboo Sticks."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", actionsUnlocked}, {"arg", 0}, {"goal", 4}, {"leaf", 20}, {"acorn", 2} }, //14
		new Hashtable(){ {"title", "Busy Beehive"}, {"text", "Unlock the Busy Beehive."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", actionsUnlocked}, {"arg", 0}, {"goal", 5}, {"leaf", 20}, {"acorn", 2} }, //15
		new Hashtable(){ {"title", "Mister Beaver"}, {"text", "Unlock the Mister Beaver."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", actionsUnlocked}, {"arg", 0}, {"goal", 6}, {"leaf", 20}, {"acorn", 2} }, //16
		new Hashtable(){ {"title", "Stinky Fish"}, {"text", "Unlock the Stinky Fish."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", actionsUnlocked}, {"arg", 0}, {"goal", 7}, {"leaf", 20}, {"acorn", 2} }, //17
		new Hashtable(){ {"title", "Lumberjack Smasher"}, {"text", "Knock down 100 lumberjacks in all."}, {"cat", 1}, {"cond", enemiesKilled}, {"arg", 0}, {"goal", 100}, {"leaf", 0}, {"acorn", 5} }, //18
		new Hashtable(){ {"title", "Lumberjack Avenger"}, {"text", "Knock down 500 lumberjacks in all."}, {"cat", 1}, {"cond", enemiesKilled}, {"arg", 0}, {"goal", 500}, {"leaf", 0}, {"acorn", 10} }, //19
		new Hashtable(){ {"title", "Lumberjack Wrecker"}, {"text", "Knock down 1000 lumberjacks in all."}, {"cat", 1}, {"cond", enemiesKilled}, {"arg", 0}, {"goal", 1000}, {"leaf", 0}, {"acorn", 15} }, //20
		new Hashtable(){ {"title", "Lumberjack Assassin"}, {"text", "Knock down 2000 lumberjacks in all."}, {"cat", 1}, {"cond", enemiesKilled}, {"arg", 0}, {"goal", 2000}, {"leaf", 0}, {"acorn", 20} }, //21
		new Hashtable(){ {"title", "Lumberjack Devourer"}, {"text", "Knock down 3000 lumberjacks in all."}, {"cat", 1}, {"cond", enemiesKilled}, {"arg", 0}, {"goal", 3000}, {"leaf", 0}, {"acorn", 30} }, //22
		new Hashtable(){ {"title", "Leaf Gatherer"}, {"text", "Collect 100 leaves in all."}, {"cat", 2}, {"cond", leavesSaved}, {"arg", 0}, {"goal", 100}, {"leaf", 0}, {"acorn", 5} }, //23
		new Hashtable(){ {"title", "Leaf Lover"}, {"text", "Collect 500 leaves in all."}, {"cat", 2}, {"cond", leavesSaved}, {"arg", 0}, {"goal", 500}, {"leaf", 0}, {"acorn", 10} }, //24
		new Hashtable(){ {"title", "Leaf Harvest"}, {"text", "Collect 1000 leaves in all."}, {"cat", 2}, {"cond", leavesSaved}, {"arg", 0}, {"goal", 1000}, {"leaf", 0}, {"acorn", 15} }, //25
		new Hashtable(){ {"title", "Leaf Tycoon"}, {"text", "Collect 5000 leaves in all."}, {"cat", 2}, {"cond", leavesSaved}, {"arg", 0}, {"goal", 5000}, {"leaf", 0}, {"acorn", 20} }, //26
		new Hashtable(){ {"title", "Leaf Bank"}, {"text", "Collect 15000 leaves in all."}, {"cat", 2}, {"cond", leavesSaved}, {"arg", 0}, {"goal", 15000}, {"leaf", 0}, {"acorn", 30} }, //27
		new Hashtable(){ {"title", "Nature Lover"}, {"text", "Save 10 trees in all in the levels."}, {"cat", 3}, {"cond", treesSaved}, {"arg", 0}, {"goal", 10}, {"leaf", 0}, {"acorn", 5} }, //28
		new Hashtable(){ {"title", "Tree Hugger"}, {"text", "Save 50 trees in all in the levels."}, {"cat", 3}, {"cond", treesSaved}, {"arg", 0}, {"goal", 50}, {"leaf", 0}, {"acorn", 10} }, //29
		new Hashtable(){ {"title", "Forest Dweller"}, {"text", "Save 100 trees in all in the levels."}, {"cat", 3}, {"cond", treesSaved}, {"arg", 0}, {"goal", 100}, {"leaf", 0}, {"acorn", 15} }, //30
		new Hashtable(){ {"title", "Forest Guard"}, {"text", "Save 500 trees in all in the levels."}, {"cat", 3}, {"cond", treesSaved}, {"arg", 0}, {"goal", 500}, {"leaf", 0}, {"acorn", 20} }, //31
		new Hashtable(){ {"title", "Forest Guardian"}, {"text", "Save 1000 trees in all in the levels."}, {"cat", 3}, {"cond", treesSaved}, {"arg", 0}, {"goal", 1000}, {"leaf", 0}, {"acorn", 30} }, //32
		new Hashtable(){ {"title", "Forest Hero"}, {"text", "Finish every level!"}, {"cat", 4}, {"cond", levelsDone}, {"arg", 0}, {"goal", 1}, {"leaf", 0}, {"acorn", 50} }, //33
		new Hashtable(){ {"title", "Survival Unlocked"}, {"text", "Unlock the survival mode."}, {"cat", 4}, {"cond", levelDone}, {"arg", 66}, {"goal", 1}, {"leaf", 0}, {"acorn", 10} }, //34
		new Hashtable(){ {"title", "Outdoor Rookie"}, {"text", "Last 5 minutes in the survival mode."}, {"cat", 5}, {"cond", survivalTime}, {"arg", 0}, {"goal", 300}, {"leaf", 0}, {"acorn", 5} }, //35
		new Hashtable(){ {"title", "At One with Nature"}, {"text", "Last 10 minutes in the survival mode."}, {"cat", 5}, {"cond", survivalTime}, {"arg", 0}, {"goal", 600}, {"leaf", 0}, {"acorn", 10} }, //36
		new Hashtable(){ {"title", "Jungle Warrior"}, {"text", "Last 20 minutes in the survival mode."}, {"cat", 5}, {"cond", survivalTime}, {"arg", 0}, {"goal", 1200}, {"leaf", 0}, {"acorn", 15} }, //37
		new Hashtable(){ {"title", "You Are the Beast"}, {"text", "Last 30 minutes in the survival mode."}, {"cat", 5}, {"cond", survivalTime}, {"arg", 0}, {"goal", 1800}, {"leaf", 0}, {"acorn", 20} }, //38
		new Hashtable(){ {"title", "Super Tarzan"}, {"text", "Last 1 hour in the survival mode."}, {"cat", 5}, {"cond", survivalTime}, {"arg", 0}, {"goal", 3600}, {"leaf", 0}, {"acorn", 30} }, //39
		new Hashtable(){ {"title", "Challenger - Beginner"}, {"text", "Play the survival mode 10 times."}, {"cat", 5}, {"cond", survivalGames}, {"arg", 0}, {"goal", 10}, {"leaf", 0}, {"acorn", 5} }, //40
		new Hashtable(){ {"title", "Challenger - Advanced"}, {"text", "Play the survival mode 50 times."}, {"cat", 5}, {"cond", survivalGames}, {"arg", 0}, {"goal", 50}, {"leaf", 0}, {"acorn", 10} }, //41
		new Hashtable(){ {"title", "Challenger - Expert"}, {"text", "Play the survival mode 100 times."}, {"cat", 5}, {"cond", survivalGames}, {"arg", 0}, {"goal", 100}, {"leaf", 0}, {"acorn", 20} }, //42
		new Hashtable(){ {"title", "Challenger - Master"}, {"text", "Play the survival mode 300 times."}, {"cat", 5}, {"cond", survivalGames}, {"arg", 0}, {"goal", 300}, {"leaf", 0}, {"acorn", 30} }, //43
		new Hashtable(){ {"title", "Soldier"}, {"text", "Knock down 10 lumberjacks in the survival mode."}, {"cat", 5}, {"cond", survivalKills}, {"arg", 0}, {"goal", 10}, {"leaf", 0}, {"acorn", 5} }, //44
		new Hashtable(){ {"title", "Sergeant"}, {"text", "Knock down 50 lumberjacks in the survival mode."}, {"cat", 5}, {"cond", survivalKills}, {"arg", 0}, {"goal", 50}, {"leaf", 0}, {"acorn", 10} }, //45
		new Hashtable(){ {"title", "General"}, {"text", "Knock down 200 lumberjacks in the survival mode."}, {"cat", 5}, {"cond", survivalKills}, {"arg", 0}, {"goal", 200}, {"leaf", 0}, {"acorn", 20} }, //46
		new Hashtable(){ {"title", "Marshal"}, {"text", "Knock down 500 lumberjacks in the survival mode."}, {"cat", 5}, {"cond", survivalKills}, {"arg", 0}, {"goal", 500}, {"leaf", 0}, {"acorn", 30} }, //47
		new Hashtable(){ {"title", "Thrifty"}, {"text", "Save 100 food in one fight."}, {"cat", 6}, {"cond", foodSaved}, {"arg", 0}, {"goal", 100}, {"leaf", 0}, {"acorn", 5} }, //48
		new Hashtable(){ {"title", "Food to Spare"}, {"text", "Save 500 food in one fight."}, {"cat", 6}, {"cond", foodSaved}, {"arg", 0}, {"goal", 500}, {"leaf", 0}, {"acorn", 10} }, //49
		new Hashtable(){ {"title", "Fruit Seller"}, {"text", "Save 1000 food in one fight."}, {"cat", 6}, {"cond", foodSaved}, {"arg", 0}, {"goal", 1000}, {"leaf", 0}, {"acorn", 20} }, //50
		new Hashtable(){ {"title", "Gourmet King"}, {"text", "Save 3000 food in one fight."}, {"cat", 6}, {"cond", foodSaved}, {"arg", 0}, {"goal", 3000}, {"leaf", 0}, {"acorn", 30} }, //51
		new Hashtable(){ {"title", "Melon Fan"}, {"text", "Buy 100 healing melons."}, {"cat", (int)achievementTypes.collectAll}, {"cond", itemsBought}, {"arg", 0}, {"goal", 100}, {"leaf", 0}, {"acorn", 10} }, //52
		new Hashtable(){ {"title", "Poisoner"}, {"text", "Buy 100 deadly mushrooms."}, {"cat", (int)achievementTypes.collectAll}, {"cond", itemsBought}, {"arg", 1}, {"goal", 100}, {"leaf", 0}, {"acorn", 10} }, //53
		new Hashtable(){ {"title", "Physicist"}, {"text", "Buy 100 permanent magnets."}, {"cat", (int)achievementTypes.collectAll}, {"cond", itemsBought}, {"arg", 2}, {"goal", 100}, {"leaf", 0}, {"acorn", 10} }, //54
		new Hashtable(){ {"title", "Big Eater"}, {"text", "Buy 100 lumberjack burgers."}, {"cat", (int)achievementTypes.collectAll}, {"cond", itemsBought}, {"arg", 3}, {"goal", 100}, {"leaf", 0}, {"acorn", 10} }, //55
		new Hashtable(){ {"title", "Time Traveller"}, {"text", "Buy 100 time tricks."}, {"cat", (int)achievementTypes.collectAll}, {"cond", itemsBought}, {"arg", 4}, {"goal", 100}, {"leaf", 0}, {"acorn", 10} }, //56
		new Hashtable(){ {"title", "Spice Lover"}, {"text", "Buy 100 chili peppers."}, {"cat", (int)achievementTypes.collectAll}, {"cond", itemsBought}, {"arg", 5}, {"goal", 100}, {"leaf", 0}, {"acorn", 10} }, //57
		new Hashtable(){ {"title", "Fake Fall Expert"}, {"text", "Buy 100 lumberjack caps for Koko."}, {"cat", (int)achievementTypes.collectAll}, {"cond", itemsBought}, {"arg", 6}, {"goal", 100}, {"leaf", 0}, {"acorn", 10} }, //58
		new Hashtable(){ {"title", "Supreme Commander"}, {"text", "Upgrade every animal to the top level."}, {"cat", (int)achievementTypes.upgradeAll}, {"cond", unitsMax}, {"arg", 0}, {"goal", 1}, {"leaf", 0}, {"acorn", 30} }, //59
		new Hashtable(){ {"title", "Wizard"}, {"text", "Upgrade every skill to the top level."}, {"cat", (int)achievementTypes.upgradeAll}, {"cond", actionsMax}, {"arg", 0}, {"goal", 1}, {"leaf", 0}, {"acorn", 30} }, //60
		new Hashtable(){ {"title", "Do-Over Master"}, {"text", "Use the upgrade reset 20 times."}, {"cat", (int)achievementTypes.upgradeAll}, {"cond", resetsUsed}, {"arg", 0}, {"goal", 20}, {"leaf", 0}, {"acorn", 10} }, //61
		new Hashtable(){ {"title", "Explorer"}, {"text", "Unlock every map."}, {"cat", (int)achievementTypes.collectAll}, {"cond", unlockFull}, {"arg", 65}, {"goal", 1}, {"leaf", 0}, {"acorn", 20} }, //62
		new Hashtable(){ {"title", "Zookeeper"}, {"text", "Unlock every animal slot."}, {"cat", (int)achievementTypes.collectAll}, {"cond", unlockFull}, {"arg", 63}, {"goal", 1}, {"leaf", 0}, {"acorn", 20} }, //63
		new Hashtable(){ {"title", "Animal Tamer"}, {"text", "Unlock the special skills of every animal."}, {"cat", (int)achievementTypes.fivePercentUnlockAnimal}, {"cond", specialsUnlocked}, {"arg", 0}, {"goal", 1}, {"leaf", 0}, {"acorn", 20} }, //64
		new Hashtable(){ {"title", "Circus Director"}, {"text", "Upgrade the special skills of every animal to the top level."}, {"cat", (int)achievementTypes.upgradeAll}, {"cond", specialsUnlocked}, {"arg", 0}, {"goal", 1}, {"leaf", 0}, {"acorn", 30} }, //65
		new Hashtable(){ {"title", "Rich Monkey"}, {"text", "Spend 1000 acorns."}, {"cat", 14}, {"cond", acornsSpent}, {"arg", 0}, {"goal", 1000}, {"leaf", 0}, {"acorn", 10} }, //66
		new Hashtable(){ {"title", "Wealthy Monkey"}, {"text", "Spend 10000 acorns."}, {"cat", 14}, {"cond", acornsSpent}, {"arg", 0}, {"goal", 10000}, {"leaf", 0}, {"acorn", 50} }, //67
		new Hashtable(){ {"title", "King Monkey"}, {"text", "Spend 30000 acorns."}, {"cat", 14}, {"cond", acornsSpent}, {"arg", 0}, {"goal", 30000}, {"leaf", 0}, {"acorn", 100} }, //68
	};

	/// <summary>
	/// Parallel to achievementDataList: entry i is reported to ScoreManager as achievementList[i],
	/// which here equals i (0 to 68). SetItemStatus and ToggleClaimWindow map a row's aType back to
	/// its index with IndexOfInt, so these values must stay unique.
	/// </summary>
	internal static readonly int[] achievementList = new int[]{0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25, 26, 27, 28, 29, 30, 31, 32, 33, 34, 35, 36, 37, 38, 39, 40, 41, 42, 43, 44, 45, 46, 47, 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 58, 59, 60, 61, 62, 63, 64, 65, 66, 67, 68};

	/// <summary>
	/// Within this class a status only moves forward: CheckIndex sets 0 to 1 and Claim sets 1 to 2.
	/// CreateList picks each row's tab from it, and SetItemStatus picks the row's look from it.
	/// </summary>
	internal static int[] achievementStatus = new int[achievementList.Length];

	// Upgrade resets used, counted from the drops of the resets left between checks (the game
	// checks category upgradeAll right after each reset); DataManager saves it with
	// achievementStatus.
	internal static int upgradeResetsUsed;
	/// <summary>
	/// -1 means no reading yet. The resetsUsed case in GetValue adds only when this is greater than
	/// the new reading, so the first reading after -1 adds nothing and just records the amount.
	/// Example: a reading of 5 resets left, then 3 left, adds 2 to upgradeResetsUsed.
	/// </summary>
	static int lastResetAmount = -1;

	/// <summary>
	/// The acorn price of DoublePay. It is checked against DataManager.acornAmount and added to
	/// DataManager.acornAS, the counter that the acornsSpent condition reads.
	/// </summary>
	int doubleCost = 20;
	/// <summary>
	/// -1 while no claim is pending. ToggleClaimWindow sets it, and Claim puts it back to -1 after
	/// paying, so a second Claim call returns without paying again.
	/// </summary>
	int claimIndex = -1;
	/// <summary>
	/// Copied from the entry when the popup opens. DoubleReward doubles them in place, and Claim
	/// pays whatever values they hold at that point.
	/// </summary>
	int claimLeaf;
	int claimAcorn;
	/// <summary>
	/// Index into tabControllers. CreateList uses it to choose which rows to build and which tab
	/// button to highlight.
	/// </summary>
	int tab;
	/// <summary>
	/// Holds the texts in the order the icons were added: the leaf amount first if the entry gives
	/// leaves, then the acorn amount. SetClaimText relies on this order.
	/// </summary>
	List<TextMesh> claimAmountText = new List<TextMesh>();
	/// <summary>
	/// Keyed by the index in achievementDataList, not by the reported type. It holds only the rows
	/// of the tab now shown, so CheckIndex and Claim test ContainsKey before refreshing a row.
	/// </summary>
	Dictionary<int, ButtonController> itemTable = new Dictionary<int, ButtonController>();

	public void Awake() {
		OwnAwake();
	}

	private void OwnAwake() {
		// There is no check for a second component; the last one to wake is the one the static
		// methods use.
		instance = this;
	}

	/// <summary>
	/// Checks every achievement whose category is cat; a reached one is reported to the online
	/// service and its row and the map button's notification are updated.
	/// </summary>
	internal static void CheckAStatus(int cat) {
		// Several entries can share a category. For example, category 5 covers entries 35 to 47,
		// which track survival time, runs and kills, so one call checks all of them. The match is
		// equality on the unboxed int, so the caller's number must equal the stored one.
		for (int i = 0; i < achievementDataList.Length; i++) {
			if ((int)achievementDataList[i]["cat"] == cat) {
				CheckIndex(i);
			}
		}
		// The map button is refreshed only when the window component exists; the statuses above
		// are updated either way.
		if (instance != null) {
			PrefabManager.instance.mapAchievementButton.AchievementNotification();
		}
	}

	static void CheckIndex(int i) {
		// Only status 0 is tested, so an entry that is reached or claimed is never reported again.
		// Because && stops early, GetValue is not called for those entries, which matters for the
		// resetsUsed case since that case changes static state. Example: 100 lumberjacks against
		// goal 100 reaches entry 18, because the test is >=.
		if (achievementStatus[i] == 0 && GetValue(i) >= (int)achievementDataList[i]["goal"]) {
			achievementStatus[i] = 1;
			// Without a ScoreManager the report is skipped, but the status still becomes 1.
			if (ScoreManager.instance != null) {
				ScoreManager.instance.AddAchievement(achievementList[i]);
			}
			// The row is refreshed only if it is on the tab now listed.
			if (instance != null && instance.itemTable.ContainsKey(i)) {
				instance.SetItemStatus(instance.itemTable[i]);
			}
		}
	}

	/// <summary>
	/// Returns the current count that CheckIndex and SetItemStatus compare with "goal". Yes/no
	/// conditions return 1 or 0, so a goal of 1 means the condition holds. A "cond" with no case
	/// leaves the switch and returns value, which is still 0.
	/// </summary>
	static int GetValue(int i) {
		int arg = (int)achievementDataList[i]["arg"];
		int value = 0;
		switch ((int)achievementDataList[i]["cond"]) {
		case levelDone:
			// An "arg" past the end of the level list reads as not finished instead of throwing.
			// Any nonzero "status" counts as finished; entry 34 uses this case with arg 66.
			return (DataManager.levelDataList.Length > arg && DataManager.levelDataList[arg]["status"] != 0) ? 1 : 0;
		// The animals rescued and the skills unlocked: not the hero nor the starting Coconut Boost (index 0).
		case unitsUnlocked:
			// Counts entries with "lv" above 0 from index 1 up. Example: five such animals give 5,
			// which meets the goals of entries 1 to 5 but not entry 6.
			for (int j = 1; j < DataManager.unitDataList.Length; j++) {
				if (DataManager.unitDataList[j]["lv"] > 0) value++;
			}
			return value;
		case actionsUnlocked:
			for (int j = 1; j < DataManager.actionDataList.Length; j++) {
				if (DataManager.actionDataList[j]["lv"] > 0) value++;
			}
			return value;
		case enemiesKilled:
			return DataManager.enemiesKilled;
		case leavesSaved:
			// Both totals are read for the save slot now being played.
			return DataManager.instance.GetLeafSavedAmount(DataManager.saveSlot);
		case treesSaved:
			return DataManager.instance.TreeSavedAmount(DataManager.saveSlot);
		case levelsDone:
			// Level 0 is the survival mode, which has no end.
			for (int j = 1; j < DataManager.levelDataList.Length; j++) {
				// Stops at the first level still at status 0.
				if (DataManager.levelDataList[j]["status"] == 0) return 0;
			}
			return 1;
		case survivalTime:
			// Compared with goals given in seconds.
			return DataManager.endlessTimeScore;
		case survivalGames:
			// Every survival run ends on the defeat screen, which counts it.
			return DataManager.levelDataList[0]["defeat"];
		case survivalKills:
			// The kills counted on level 0, the survival level.
			return DataManager.levelDataList[0]["killed"];
		case foodSaved:
			return DataManager.foodAmountSaved;
		case itemsBought:
			// An index past the end of the inventory data gives 0 instead of throwing.
			return DataManager.inventoryData.Length > arg ? DataManager.inventoryData[arg]["buy"] : 0;
		case unitsMax:
			// Unlike the unlock count, this loop starts at index 0, so the entry at index 0 must
			// also be at maxUpgradeLevel.
			for (int j = 0; j < DataManager.unitDataList.Length; j++) {
				if (DataManager.unitDataList[j]["lv"] < DataManager.maxUpgradeLevel) return 0;
			}
			return 1;
		case actionsMax:
			for (int j = 0; j < DataManager.actionDataList.Length; j++) {
				if (DataManager.actionDataList[j]["lv"] < DataManager.maxUpgradeLevel) return 0;
			}
			return 1;
		case resetsUsed:
			// Reads how many upgrade resets are left. The entry is found in unlockDataList through
			// the position of the upgradeReset type in unlockList.
			int resetAmount = DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, (int)objectTypes.upgradeReset)]["amount"];
			// Only drops are counted; a rise, such as more resets bought, just moves the baseline.
			// Example: baseline 4 and a reading of 7 add nothing and set the baseline to 7; a
			// later reading of 6 adds 1.
			if (lastResetAmount > resetAmount) {
				upgradeResetsUsed += lastResetAmount - resetAmount;
			}
			lastResetAmount = resetAmount;
			return upgradeResetsUsed;
		case unlockFull:
			int index = GameManager.IndexOfInt(DataManager.unlockList, arg);
			// Full when "amount" has reached "max"; with >= an amount above max also counts as
			// full.
			return DataManager.unlockDataList[index]["amount"] >= DataManager.unlockDataList[index]["max"] ? 1 : 0;
		case specialsUnlocked:
			// Special skills have one level: unlocked is the top level.
			for (int j = 0; j < DataManager.specialUnlockDataList.Length; j++) {
				// Any special skill still at level 0 makes the result 0.
				if (DataManager.specialUnlockDataList[j]["lv"] < 1) return 0;
			}
			return 1;
		case acornsSpent:
			// This same counter is raised by DoublePay.
			return DataManager.acornAS;
		}
		return value;
	}

	/// <summary>
	/// Builds the window when the map opens: every achievement is checked and the list is made.
	/// </summary>
	internal void PrepareAWindow() {
		// The title colour is set again each time the window is prepared.
		title.material.color = GuiManager.colorBrown;
		// The resets left are read afresh for the slot now played.
		lastResetAmount = -1;
		// Every entry is checked, whatever its category, so anything reached while the map was
		// closed becomes status 1 before CreateList builds the rows.
		for (int i = 0; i < achievementDataList.Length; i++) {
			CheckIndex(i);
		}
		CreateList();
	}

	/// <summary>
	/// Lists the achievements of the tab shown: tab 0 those not yet claimed, tab 1 the claimed.
	/// </summary>
	void CreateList() {
		// The rows are rebuilt from scratch on every call. Each old row is first taken out of
		// GuiManager's buttonList, then trashed, and the trash is emptied before the new rows are
		// made.
		foreach (KeyValuePair<int, ButtonController> item in itemTable) {
			GuiManager.instance.buttonList.Remove(item.Value.transform);
			PrefabManager.instance.Trash(item.Value.transform);
		}
		PrefabManager.instance.EmptyTrash();
		itemTable.Clear();
		float yPos = 0;
		for (int i = 0; i < achievementDataList.Length; i++) {
			// Tab 1 takes only status 2; tab 0 takes statuses 0 and 1, so unreached and claimable
			// rows share a tab. Example: on tab 0 with statuses {1, 2, 0}, rows are built for
			// entries 0 and 2 at y 0 and -1.73.
			if ((tab == 1) == (achievementStatus[i] == 2)) {
				CreateItem(i, yPos);
				// Rows are 1.73 apart downward, as in the daily reward list.
				yPos -= 1.73f;
			}
		}
		for (int i = 0; i < tabControllers.Length; i++) {
			// The selected tab gets the normal GUI material and the others get the darker one.
			tabControllers[i].thisMeshRenderer.sharedMaterial = i == tab ? PrefabManager.instance.guiMaterial : PrefabManager.instance.guiMaterialDarkMedium;
		}
	}

	void CreateItem(int index, float yPos) {
		// The row is cloned from the prefab row at the prefab's position, then placed under
		// itemContainer in local space.
		ButtonController item = (ButtonController)Instantiate(achievementItem, achievementItem.transform.position, Quaternion.identity);
		item.transform.parent = itemContainer;
		item.transform.localScale = new Vector3(1f, 1f, 1f);
		// z is y × 0.01, so each row down gets its own depth, 0.0173 from the row above.
		item.transform.localPosition = new Vector3(0, yPos, yPos * 0.01f);
		item.buttonType = buttonTypes.aItem;
		// aType holds the reported type. SetItemStatus and ToggleClaimWindow use it to find the
		// index again.
		item.aType = achievementList[index];
		item.textMesh.text = (string)achievementDataList[index]["title"];
		item.textMesh2.text = (string)achievementDataList[index]["text"];
		itemTable[index] = item;
		SetItemStatus(item);
		// Layer 28 is the same number that HideClaimWindow restores to GuiManager.sLayer.
		GameManager.SetLayer(item.transform, 28);
	}

	/// <summary>
	/// A row shows its progress until reached, then can be pressed to claim; claimed rows are
	/// greyed.
	/// </summary>
	internal void SetItemStatus(ButtonController item) {
		// Maps the row's type back to its index; with achievementList holding 0 to 68, this is the
		// same number.
		int index = GameManager.IndexOfInt(achievementList, item.aType);
		if (achievementStatus[index] == 1) {
			item.buttonActive = true;
			// The row's own label in English; the Chinese table has "claim" (TextManager.SetLanguage).
			item.aClaimButtonText.text = DataManager.language == languages.en ? achievementItem.aClaimButtonText.text : TextManager.GetText("claim");
			// A reached row gets its claim mark in the normal GUI material; other rows get the
			// dark greyscale one.
			item.thisMesh4Renderer.sharedMaterial = PrefabManager.instance.guiMaterial;
		} else {
			item.buttonActive = false;
			item.thisMesh4Renderer.sharedMaterial = PrefabManager.instance.guiMaterialGreyscaleDark;
			if (achievementStatus[index] == 2) {
				item.aClaimButtonText.text = TextManager.GetText("claimed");
			} else {
				// Progress is clamped to the range 0 to goal, so an overshoot reads as full, for
				// example 1200 against goal 1000 shows "1000/1000". Yes/no conditions show "0/1".
				item.aClaimButtonText.text = Mathf.Clamp(GetValue(index), 0, (int)achievementDataList[index]["goal"]) + "/" + achievementDataList[index]["goal"];
			}
		}
	}

	/// <summary>
	/// A tab pressed: the list shows that tab's achievements.
	/// </summary>
	internal void CatSwitch(ButtonController tabButton) {
		// A button not in the array gives -1. That lists rows as tab 0 does, but no tab is
		// highlighted.
		tab = System.Array.IndexOf(tabControllers, tabButton);
		CreateList();
		// SetDrag runs after CreateList because the drag limit is measured from the new rows.
		SetDrag();
	}

	/// <summary>
	/// Opens or closes the window; the back button closes it.
	/// </summary>
	internal void ToggleWindow(bool fadeOut = true, bool fadeIn = true) {
		// aWindowOpen decides whether this call opens or closes the window.
		if (!GuiManager.instance.aWindowOpen) {
			GuiManager.instance.dragTransform = null;
			// The current back procedure is saved before being replaced by one that closes this
			// window.
			GuiManager.instance.SaveBackButtonProcedure();
			GuiManager.instance.backButtonProcedure = delegate {
				AchieveManager.instance.ToggleWindow(true, true);
			};
			// The popup camera is passed when opening; null is passed when closing.
			GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleWindow(window, fadeOut, fadeIn, PrefabManager.instance.aCamera));
			GuiManager.instance.aWindowOpen = true;
			// The scroll is reset and its limit set before the DragA coroutine starts.
			SetDrag();
			// Started by name so that StopCoroutine("DragA") can stop it when the window closes.
			GuiManager.instance.StartCoroutine("DragA");
			TrackManager.Track(trackEventNames.pageEnter, 7);
		} else {
			GuiManager.instance.StopCoroutine("DragA");
			GuiManager.instance.dragTransform = null;
			// GuiManager.ToggleWindow saves the game's data when this window closes.
			GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleWindow(window, fadeOut, fadeIn, null));
			GuiManager.instance.aWindowOpen = false;
			TrackManager.Track(trackEventNames.pageExit, 7);
		}
	}

	/// <summary>
	/// Scrolls back to the top: drag state, position and offset are reset, the container's parent
	/// goes to y 0, and that parent becomes the transform GuiManager drags.
	/// </summary>
	void SetDrag() {
		GuiManager.instance.aDragLimitY = GetDragLimit();
		GuiManager.instance.drag = false;
		GuiManager.instance.dragPos = new Vector3(0, 0, 0);
		GuiManager.instance.dragOffset = GuiManager.instance.dragPos;
		itemContainer.parent.localPosition = new Vector3(itemContainer.parent.localPosition.x, 0, itemContainer.parent.localPosition.z);
		GuiManager.instance.sDragTransform = itemContainer.parent;
	}

	// As the daily reward list: the lowest row's y, offset so the last rows stay visible.
	float GetDragLimit() {
		// Example: six rows put the lowest at -8.65, which is below -6.92, so the limit is -8.65 +
		// 5.8 = -2.85 before scaling. Four rows put the lowest at -5.19, so the limit is 0 and the
		// list does not scroll.
		float limit = 0f;
		foreach (KeyValuePair<int, ButtonController> item in itemTable) {
			if (item.Value.transform.localPosition.y < limit)
				limit = item.Value.transform.localPosition.y;
		}
		if (limit > -6.92f)
			limit = 0;
		else
			limit += 5.8f;
		// Multiplied by the window's y scale so the limit matches the size the window is drawn at.
		return limit * window.localScale.y;
	}

	/// <summary>
	/// A reached row pressed: the claim window shows its reward.
	/// </summary>
	internal void ToggleClaimWindow(ButtonController item) {
		// claimIndex is set before the status test, so a press on a row that is not claimable
		// still overwrites it. Claim repeats the status test before paying.
		claimIndex = GameManager.IndexOfInt(achievementList, item.aType);
		// Only a reached, unclaimed entry opens the popup.
		if (achievementStatus[claimIndex] != 1) {
			return;
		}
		claimLeaf = (int)achievementDataList[claimIndex]["leaf"];
		claimAcorn = (int)achievementDataList[claimIndex]["acorn"];
		// The free double needs an ad reward that is ready; the paid double is always offered.
		if (!AdsManager.instance.IsAdsRewardReady()) {
			doubleFreeButton.DeActivateButton();
		} else {
			doubleFreeButton.ActivateButton();
		}
		doublePayButton.ActivateButton();
		// Texts and icons from the previous popup are cleared, so SetClaimText indexes only the
		// new ones.
		claimAmountText.Clear();
		foreach (Transform child in claimItemContainer) {
			PrefabManager.instance.Trash(child);
		}
		PrefabManager.instance.EmptyTrash();
		// Layer 1 is also the layer HideClaimWindow gives claimWindow. The fade is toggled here
		// only when it is on layer 1, and HideClaimWindow toggles it only when it is not.
		if (PrefabManager.instance.fadeScreen.gameObject.layer == 1)
			GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleFadeScreen(true));
		// As the daily claim window: buttons and drag on 29 and 40 while it shows.
		GuiManager.instance.buttonLayer = GameManager.layerPopup;
		GuiManager.instance.sLayer = 40;
		// With both rewards, the icons sit at x -1.4 and 0; a lone reward sits at -1.4. Example:
		// entry 0 puts 20 leaves at -1.4 and 5 acorns at 0.
		float horizontalIncrement = -1.4f;
		if (claimLeaf > 0) {
			AddClaimIcon((int)objectTypes.leaf, claimLeaf, horizontalIncrement);
			horizontalIncrement += 1.4f;
		}
		if (claimAcorn > 0) {
			AddClaimIcon((int)objectTypes.acorn, claimAcorn, horizontalIncrement);
		}
		// Moving the popup to the button layer makes it visible and able to take presses.
		GameManager.SetLayer(claimWindow, GuiManager.instance.buttonLayer);
		AudioManager.instance.PlayCollection(audioTypes.harp);
		GuiManager.instance.SaveBackButtonProcedure();
		// While the popup shows, the back button closes only the popup.
		GuiManager.instance.backButtonProcedure = delegate {
			AchieveManager.instance.HideClaimWindow();
		};
	}

	void AddClaimIcon(int type, int amount, float xOffset) {
		// The icon is cloned from iconTable for the type and placed relative to the container's
		// world position.
		Transform icon = (Transform)Instantiate(PrefabManager.instance.iconTable[type], new Vector3(claimItemContainer.position.x + xOffset, claimItemContainer.position.y, claimItemContainer.position.z), Quaternion.identity);
		icon.parent = claimItemContainer;
		// The amount sits 0.25 right of the icon, 0.36 below it and 0.2 lower in z.
		TextMesh amountText = GuiManager.instance.CreateNotifAmount(amount, new Vector3(claimItemContainer.position.x + xOffset + 0.25f, claimItemContainer.position.y - 0.36f, claimItemContainer.position.z - 0.2f));
		// The object three parents above the text is moved under the container, so the next popup
		// trashes it along with the icons.
		amountText.transform.parent.parent.parent = claimItemContainer;
		claimAmountText.Add(amountText);
	}

	internal void HideClaimWindow() {
		// Layer 1 hides the popup.
		GameManager.SetLayer(claimWindow, 1);
		GuiManager.instance.SetOldBackButtonProcedure();
		// After restoring the saved procedure, back is set once more to close the achievements
		// window lying under the popup.
		GuiManager.instance.backButtonProcedure = delegate {
			AchieveManager.instance.ToggleWindow(true, true);
		};
		// Buttons and drag return to the list's layers, matching the layer 28 that rows get in
		// CreateList.
		GuiManager.instance.buttonLayer = GameManager.layerButtons;
		GuiManager.instance.sLayer = 28;
		if (PrefabManager.instance.fadeScreen.gameObject.layer != 1)
			GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleFadeScreen(true));
	}

	/// <summary>
	/// Doubles the reward for doubleCost acorns; without enough acorns the buy-acorn window opens.
	/// </summary>
	internal void DoublePay() {
		// DoubleReward runs before the spend is recorded. DoubleReward disables both double
		// buttons, so one popup allows one doubling.
		if (DataManager.acornAmount >= doubleCost) {
			DoubleReward();
			DataManager.acornAS += doubleCost;
			DataManager.instance.UpdateAcornAmount(true);
			DataManager.instance.SaveData();
		} else {
			// Not enough acorns: the parent of the buy-acorn window is opened as a confirm window,
			// and nothing is doubled.
			GuiManager.instance.ToggleConfirmWindow(PrefabManager.instance.windowBuyAcorn.transform.parent, true, (int)guiLayer.confirm);
		}
	}

	internal void DoubleFree() {
		// Only opens the ad confirm window; DoubleReward does the doubling.
		GuiManager.instance.ToggleConfirmWindow(PrefabManager.instance.AdsConfirmWindow, true, (int)guiLayer.confirm);
	}

	internal void DoubleReward() {
		doubleFreeButton.DeActivateButton();
		doublePayButton.DeActivateButton();
		// Example: entry 18 has 0 leaves and 5 acorns, which become 0 and 10. A zero stays zero,
		// so it still has no icon or text.
		claimLeaf *= 2;
		claimAcorn *= 2;
		// i follows the order of claimAmountText: the leaf text is at 0 when leaves are given, so
		// the acorn text is at 0 or 1.
		int i = 0;
		if (claimLeaf > 0) {
			SetClaimText(i++, claimLeaf);
		}
		if (claimAcorn > 0) {
			SetClaimText(i, claimAcorn);
		}
		AudioManager.instance.PlayCollection(audioTypes.confirmDing);
	}

	void SetClaimText(int i, int amount) {
		// An index with no text is skipped instead of throwing.
		if (claimAmountText.Count > i) {
			claimAmountText[i].text = amount.ToString();
			GuiManager.instance.SetNotifTextSize(amount, claimAmountText[i]);
		}
	}

	/// <summary>
	/// Gives the reward, marks the achievement claimed and saves.
	/// </summary>
	internal void Claim() {
		// Returns when no claim is pending or the entry is not in status 1, so the reward is paid
		// at most once.
		if (claimIndex < 0 || achievementStatus[claimIndex] != 1) {
			return;
		}
		// Leaves go to leafAmountAchieved and acorns to acornAC, each followed by a refresh of its
		// amount.
		DataManager.leafAmountAchieved += claimLeaf;
		DataManager.instance.UpdateLeafAmount();
		DataManager.acornAC += claimAcorn;
		DataManager.instance.UpdateAcornAmount(true);
		// Set before SetItemStatus so the row shows "claimed". The row stays in the tab 0 list
		// until CreateList runs again.
		achievementStatus[claimIndex] = 2;
		if (ScoreManager.instance != null) {
			// Reports the category, type, title and text to ScoreManager when one exists.
			ScoreManager.instance.FacebookPostAchievement((int)achievementDataList[claimIndex]["cat"], achievementList[claimIndex], (string)achievementDataList[claimIndex]["title"], (string)achievementDataList[claimIndex]["text"]);
		}
		if (itemTable.ContainsKey(claimIndex)) {
			SetItemStatus(itemTable[claimIndex]);
		}
		claimIndex = -1;
		HideClaimWindow();
		// Saves after the status change so the claim and the new amounts are stored together.
		DataManager.instance.SaveData();
		AudioManager.instance.PlayCollection(audioTypes.confirmDing);
		// Refreshes the map button so its notification reflects one fewer claimable entry.
		PrefabManager.instance.mapAchievementButton.AchievementNotification();
	}
}
