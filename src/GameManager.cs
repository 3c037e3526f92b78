/*
 * Runs the game's scenes from one MonoBehaviour: it picks a scene mode from the loaded scene name,
 * builds a level, drives enemy spawning and moves pickups, NPCs and bullets each frame. Objects
 * are pre-made into objectPoolTable by PrepareObject, taken into objectListTable by AddObject and
 * handed back by RemoveObject, and Transform-keyed controller dictionaries give the rest of the
 * code each object's component. Level set-up runs PrepareLevel, then PrepareScene, then
 * PrepareBasic. RunLevel then starts BalanceSpawnCheck and SpawnEnemies, which chains into
 * LevelCompleteCheck or, in endless mode, into EndlessContinue. Around this sit wave banners,
 * tooltips, power-ups, adaptive drop rolls, scene loading through the Loader scene and small
 * static helpers.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// All level state lives on this one component. Awake stores it in the static instance, and the
/// rest of the code reaches it there, so when two GameManagers wake, the one that woke last is the
/// one reached.
/// </summary>
public class GameManager : MonoBehaviour
{
 
  internal Transform player;
  /// <summary>
  /// Spawning, the balance loop, tooltips and pause handling read this. RunLevel sets running, and
  /// LoadScene sets finished, which ends the loops that test it.
  /// </summary>
  internal gameStates gameState;
  
  internal Transform levelTransform;
  /// <summary>
  /// Starts as the sum of every row wait in the spawn list, added up in PrepareLevel. SpawnEnemies
  /// then moves it by the same amount whenever it shortens or lengthens a wait, so it follows the
  /// adjusted schedule.
  /// </summary>
  internal float levelTotalTime;
  internal Transform homeTree;
  internal int treeLostAmount;
  /// <summary>
  /// One per real enemy row in the spawn list plus one per balance spawn. SpawnEnemies and
  /// LevelCompleteCheck treat the level as cleared once enemiesKilled reaches this.
  /// </summary>
  internal int enemiesAmount;
  /// <summary>
  /// LevelCompleteCheck sets this straight to enemiesAmount once the field is clear or the fighting
  /// has stopped.
  /// </summary>
  internal int enemiesKilled;
  internal int endlessTimer;
  
  /// <summary>
  /// Right edge of the playfield in world units. PrepareScene sets it to the last tree position
  /// plus 5.7, and SetLevelWidth later resets it from the last tree in the list. The stop sign,
  /// truck, factory and pre-show are placed relative to it.
  /// </summary>
  internal float levelWidth;
  /// <summary>
  /// Keeps the width from set-up after SetLevelWidth changes levelWidth.
  /// </summary>
  internal float levelWidthOriginal;
  
  /// <summary>
  /// Food cap for each food level, indexed by foodLevel. A foodMaxLevel of 8 keeps the index inside
  /// these nine entries. SetFoodLimitAndRefresh raises every entry by unlock 82.
  /// </summary>
  internal int[] foodLimit = new int[] { 120, 170, 220, 270, 320, 370, 420, 470, 520 };
  /// <summary>
  /// Upgrade cost for each food level, parallel to foodLimit.
  /// </summary>
  internal int[] foodUpgradeCost = new int[] { 50, 80, 110, 140, 170, 200, 230, 260, 290 };
  internal int foodLevel = 1;
  internal int foodMaxLevel = 8;
  /// <summary>
  /// These scratch fields hold whichever controller AddObject, RemoveObject or BalanceSpawnCheck is
  /// handling at the moment. None of them is kept between calls.
  /// </summary>
  private NpcController addNpcController;
  private NpcController removeNpcController;
  private NpcController balanceNpcController;
  private BulletController addBulletController;
  /// <summary>
  /// Three refresh times. The default is fixed, the base is the default lowered by unlock 81 in
  /// SetFoodLimitAndRefresh, and foodRefreshTime is what UpgradeFoodLevel derives from the base.
  /// </summary>
  private float foodRefreshTimeDefault = 0.08f;
  private float foodRefreshTimeBase = 0.08f;
  internal float foodRefreshTime = 0.08f;
  internal int leafLevelAward = 0;
  internal int leafReplayBonus = 0;
  internal int acornLevelDrop = 0;
  internal int acornLevelCollected = 0;
  internal int leafLevelCollected = 0;
  internal int foodAmount = 0;
  internal bool victory;
  /// <summary>
  /// Occupancy counts for eight vertical spawn lanes on each side of the field. NewOffset takes the
  /// least used lane and RemoveObject gives it back. Units use the right array; enemies and unit
  /// type 5 use the left one.
  /// </summary>
  private int[] rightPosOffsets = new int[8];
  private int[] leftPosOffsets = new int[8];
  /// <summary>
  /// Gives each of the eight lanes six depth slots with their own occupancy counts. NewZOffset
  /// hands out a slot, and RemoveObject frees it through the NPC's thisZOffset.
  /// </summary>
  private List<int[]> zPosOffsets = new List<int[]>() { new int[6], new int[6], new int[6], new int[6], new int[6], new int[6], new int[6], new int[6] };
  /// <summary>
  /// FightCheck sets this to true. FightCheckRoutine clears it after more than ten seconds pass
  /// without a FightCheck call. LevelCompleteCheck then treats false as the fighting being over.
  /// </summary>
  internal bool fightGoingOn = true;
  /// <summary>
  /// Scratch list for LevelCompleteCheck. Enemies found outside the field are collected here during
  /// the foreach over objectListTable, then removed after that loop ends.
  /// </summary>
  private List<Transform> enemyTransformsRemove = new List<Transform>();
  private TreeController treeController;
  private Transform prepareTransform;
  /// <summary>
  /// True only while PrepareObject is creating the first instance of a type, so that type's
  /// animations are pre-sampled just once.
  /// </summary>
  private bool preSampleAnim;
  /// <summary>
  /// SetCarDotDmg scales this value by level band.
  /// </summary>
  internal float carDotDmg = 0.1f;
  /// <summary>
  /// Distance past levelWidth at which PrepareLevelStop places the type-49 enemy.
  /// </summary>
  internal float bigTruckOffset = 6.1f;
  /// <summary>
  /// Holds one counter per entry of DataManager.inventoryList, so the two arrays share their
  /// indexes.
  /// </summary>
  internal int[] survivalItemCollect = new int[DataManager.inventoryList.Length];
  /// <summary>
  /// SetAverageUpgradeLevel fills this in. In endless mode, SpawnEnemiesInit zeroes the start delay
  /// once it passes 56.
  /// </summary>
  private int maxLevelReached = 1;
  
  /// <summary>
  /// Active objects, keyed by object kind and then object type. PrepareObject creates each inner
  /// list together with its objectPoolTable twin, so a kind and type present in one table is
  /// present in the other.
  /// </summary>
  internal Dictionary <int, Dictionary<int, List<Transform>>> objectListTable = new Dictionary<int, Dictionary<int, List<Transform>>>();
  /// <summary>
  /// Idle, parked objects, using the same keys as objectListTable. AddObject always takes index 0,
  /// and RemoveObject appends to the end.
  /// </summary>
  internal Dictionary <int, Dictionary<int, List<Transform>>> objectPoolTable = new Dictionary<int, Dictionary<int, List<Transform>>>();
  /// <summary>
  /// Maps each NPC's Transform to its controller. PrepareObject registers each instance once, so
  /// later code finds controllers by lookup instead of GetComponent.
  /// </summary>
  internal Dictionary <Transform, NpcController> npcControllerTable = new Dictionary<Transform, NpcController>();
  /// <summary>
  /// One rope Transform per entry in levelTreePos, in left-to-right order.
  /// </summary>
  internal List <Transform> levelRopeList = new List<Transform>();
  internal Dictionary <Transform, RopeController> ropeControllerTable = new Dictionary<Transform, RopeController>();
  internal Dictionary <Transform, CollectController> collectControllerTable = new Dictionary<Transform, CollectController>();
  internal Dictionary <Transform, ActionController> actionControllerTable = new Dictionary<Transform, ActionController>();
  internal Dictionary <Transform, BulletController> bulletControllerTable = new Dictionary<Transform, BulletController>();
  /// <summary>
  /// The home tree comes first, then one tree per levelTreePos entry. GetTreePercent,
  /// SetLevelWidth, StartBananaSpawn and the tree-spawn branch of AddObject all read its count and
  /// entries.
  /// </summary>
  internal List <Transform> levelTreeList = new List<Transform>();
  internal Dictionary <Transform, TreeController> treeControllerTable = new Dictionary<Transform, TreeController>();
  
  /// <summary>
  /// CustomUpdate walks these lists every frame. AddObject appends to them, RemoveObject takes
  /// entries out, and the loops skip null entries.
  /// </summary>
  internal List <NpcController> activeNpcController = new List<NpcController>();
  internal List <BulletController> activeBulletController = new List<BulletController>();
  /// <summary>
  /// Pickups that CustomUpdate pulls toward the player while they are on layer 2.
  /// </summary>
  internal List <CollectController> bananaCollect = new List<CollectController>();
  
  internal static GameManager instance;
  
  /// <summary>
  /// Inventory type ids picked for the next level. SetPowerUps acts on ids 52, 53, 54 and 67.
  /// </summary>
  internal List <int> selectedPowerUps = new List<int> ();
  internal bool powerBurger;
  internal bool powerTeleport;
  internal bool powerPepper;
  internal bool powerTime;
  
  /// <summary>
  /// Static, so it keeps its value across scene loads. Throughout this class, 0 selects endless
  /// mode and 1 selects the tutorial behaviour.
  /// </summary>
  internal static int level = 1;
  // Input layers: buttons that take touches, hidden ones, and pop-ups over the others.
  internal static int layerButtons = 25;
  /// <summary>
  /// The banner and tooltip methods below write the numbers 1 and 25 directly rather than reading
  /// these fields, so changing the fields alone does not move those objects.
  /// </summary>
  internal static int layerButtonsNonActive = 1;
  internal static int layerPopup = 29;
  public Transform mainCamera;
  
  internal int melonConsumed;
  internal int mushroomConsumed;
  
  internal Transform preShow;
  internal Transform preShowEnemy;
  
  internal bool unitCheckCollect;
  
  private Transform stopSign;
  private Transform grassLine;
  
  /// <summary>
  /// Ends BalanceSpawnCheck's loop. SpawnEnemies sets it once a non-endless spawn list is used up.
  /// </summary>
  internal bool spawnFinished;
  /// <summary>
  /// Makes TruckMessage(true) run at most once per GameManager, so the finish banner is queued a
  /// single time.
  /// </summary>
  private bool finishMessageShown;
  
  /// <summary>
  /// Countdowns for the six tooltips. Each call to a Tooltip method, while its tooltip is allowed
  /// to show, lowers the matching timer by one; when the tooltip is no longer allowed, the timer
  /// drops to zero.
  /// </summary>
  internal int tooltipNotifRightTimer;
  internal int tooltipNotifLeftTimer;
  internal int tooltipFightRightTimer;
  internal int tooltipFightLeftTimer;
  internal int tooltipTrunkRightTimer;
  internal int tooltipTrunkLeftTimer;
  
  /// <summary>
  /// Index of the tree used for the previous type-38 or type-45 spawn. Being static, it lasts
  /// across levels, and AddObject uses it to avoid placing two spawns in a row at the same tree.
  /// </summary>
  private static int oldTreePosSpawn = 0;
  
  internal int balanceSpawnAmount;
  
  //factory
  
  internal Transform factoryBig;
  
  /// <summary>
  /// Set elsewhere; nothing in this class reads it.
  /// </summary>
  internal float lastDropPos;
  
  /// <summary>
  /// LevelCompleteCheck adds one to this for each one-second pass.
  /// </summary>
  internal int levelCompleteTimer;
  
  /// <summary>
  /// The Tooltip methods read isVisible on these renderers. A tooltip shows only while its renderer
  /// is not being drawn by any camera.
  /// </summary>
  internal Renderer tooltipNotifLeftRenderer;
  internal Renderer tooltipNotifRightRenderer;
  internal Renderer tooltipTrunkLeftRenderer;
  internal Renderer tooltipTrunkRightRenderer;
  internal Renderer tooltipFightLeftRenderer;
  internal Renderer tooltipFightRightRenderer;
  
  /// <summary>
  /// Stays true for ten seconds after a balance spawn. While it is true, SpawnEnemies does not
  /// lengthen waits.
  /// </summary>
  private bool balanceJustSpawned;
  /// <summary>
  /// Renderer of the first background tile. SetLevelTheme writes its shared material's texture, and
  /// LoadScene clears that texture again.
  /// </summary>
  private Renderer backgroundRenderer;
  
  //EndlessMode
  
  private static int endlessRandomLevel;
  private static int endlessOldLevel;
  
  private static int endlessLevelCount = 0;
  
  /// <summary>
  /// Level clock that SpawnEnemies compares with endlessStartDecreaseTime, and EndlessContinue
  /// compares with 120, in endless mode.
  /// </summary>
  internal float levelTime;
  /// <summary>
  /// Each row is [wait, entry]. The wait is the delay before the row fires; the entry is an enemy
  /// type, or -1 or -2 for a wave banner. The array has two columns, so Length / 2 is the number of
  /// rows.
  /// </summary>
  internal int[,] currentSpawnList;
  
  internal Transform units;
  
  //lumberTruck
  internal Transform lumberTruckMesh;
  
	internal gameScenes gameScene;
  
	/// <summary>
	/// FightCheckRoutine adds one to this each second, and FightCheck sets it back to zero.
	/// </summary>
	internal int fightGoingOnTimer;
	
	internal bool timeEffect = false;
	/// <summary>
	/// Stays true until ten seconds after the last MushroomEffect call, so that repeat calls do not
	/// stack the damage-over-time.
	/// </summary>
	internal bool mushroomEffect = false;
	
	internal int npcFadeMaterial;
	
	private bool mapNumbersShowing;
	private bool mapDebugShowing;
	
	/// <summary>
	/// Time.time when the collect sound last played, used to allow at most one collect sound per
	/// 0.05 s.
	/// </summary>
	private float audioCollectTime = 0;
	
	/// <summary>
	/// SetAverageUpgradeLevel stores here the rounded mean lv of the selected unit and action
	/// buttons. SetCarDotDmg and SpawnEnemiesInit read it.
	/// </summary>
	internal int averageUpgradeLevel;
	
	/// <summary>
	/// In endless mode, how long levelTime must run before spawn waits start to shrink.
	/// SpawnEnemiesInit sets it.
	/// </summary>
	private int endlessStartDecreaseTime;
	
	/// <summary>
	/// Nothing in this class reads it.
	/// </summary>
	internal float levelStart;
	
	/// <summary>
	/// The type-49 enemy. SetLevelWidth, RunLevel, MoveStopSign and SpawnEnemies drive it through
	/// baseMode and its enemyController.
	/// </summary>
	internal NpcController bigTruck;

	
	/// <summary>
	/// Unity calls this before any Start, and it hands straight on to OwnAwake.
	/// </summary>
	public void Awake()
	{
		OwnAwake ();
	}
  
  /// <summary>
  /// Sets instance and turns the loaded scene's name into a gameScene value. The scene named Level
  /// starts as selectMenu, and a name not listed leaves gameScene as it was.
  /// </summary>
  void OwnAwake ()
  {
    instance = this;
    switch(Application.loadedLevelName)
    {
      case "MainMenu":
        gameScene = gameScenes.mainMenu;
      break;
      case "MapMenu":
        gameScene = gameScenes.mapMenu;
      break;
      case "Level":
        gameScene = gameScenes.selectMenu;
      break;
      case "MovieIntro":
        gameScene = gameScenes.movieIntro;
      break;
      case "LuckyDraw":
        gameScene = gameScenes.luckyDraw;
      break;
    }
  }
	
	/// <summary>
	/// Unity calls this after every Awake, so instance and gameScene are already set when OwnStart
	/// runs.
	/// </summary>
	public void Start ()
	{
		OwnStart ();
	}
	
	/// <summary>
	/// Translates static text when a language other than 0 is set, then runs the set-up for the
	/// current scene. Each scene reports its custom area only when GA.SettingsGA is not null, and
	/// sends its own pageEnter index.
	/// </summary>
	void OwnStart ()
	{
    if(DataManager.language != 0)
    {
      TextManager.TranslateStaticText(DataManager.language);
    }

    switch(gameScene)
	  {
      case gameScenes.mainMenu:
      
        // Opening the main menu resets the chosen save slot to 0. LoadScene reads this value when
        // it decides whether this is a first start.
        DataManager.saveSlot = 0;
        
        if(GA.SettingsGA != null)
        {
          GA.SettingsGA.SetCustomArea("MainMenu");
        }
        
        if(ScoreManager.instance != null)
        {
          ScoreManager.instance.GoogleMainMenuButton();
          ScoreManager.instance.AmazonMainMenuButton();
        }
        
        TrackManager.Track(trackEventNames.pageEnter, 0);
      break;
      case gameScenes.mapMenu:
      
        if(GA.SettingsGA != null)
        {
          GA.SettingsGA.SetCustomArea("MapMenu");
        }
      
        DataManager.instance.GetLoadedData();
        TrackManager.Track(trackEventNames.pageEnter, 1);
      break;
	    case gameScenes.selectMenu :
      
        // A swipe setting of 0 turns swipe control off. Any other value leaves
        // DataManager.swipeControl as it was.
        if(DataManager.settings["swipe"] == 0)
        {
          DataManager.swipeControl = false;
        }
      
        // Level 1 sets up its own drop chances in ATutorial, while every other level resets them
        // through DataManager.
        switch(level)
        {
          case 1:
            ATutorial();
            
          break;
          
          default:
            DataManager.ResetDropChance();
          break;
        }
        
        // Clears last level's power-up flags and choices before the player picks new ones.
        PowerUpsReset();
        selectedPowerUps.Clear();
        
        SetFoodLimitAndRefresh();
        
        
        if(GA.SettingsGA != null)
        {
          GA.SettingsGA.SetCustomArea("SelectMenu");
        }
        
        TrackManager.Track(trackEventNames.pageEnter, 2);
		  break;
	  }
	}
  
  /// <summary>
  /// Applies two unlocks from DataManager. Unlock 82 raises every food cap by 10 per point of its
  /// amount, and unlock 81 lowers the base food refresh time by 0.0002 per point.
  /// </summary>
  void SetFoodLimitAndRefresh()
  {
    int index;
    
    index = IndexOfInt(DataManager.unlockList, 82);
    if(DataManager.unlockDataList.Length > index && DataManager.unlockDataList[index] != null)
    {
      int amount = DataManager.unlockDataList[index]["amount"];
      
      for(int i = 0; i < foodLimit.Length; i++)
      {
        // The lower clamp bound is the old cap, so a negative amount cannot lower it. For example,
        // with amount 3, 120 becomes 150, and no cap goes above 9999.
        foodLimit[i] = Mathf.Clamp(foodLimit[i] + (amount * 10), foodLimit[i], 9999);
      }
    }
    
    index = IndexOfInt(DataManager.unlockList, 81);
    if(DataManager.unlockDataList.Length > index && DataManager.unlockDataList[index] != null)
    {
      int amount = DataManager.unlockDataList[index]["amount"];
      // The result is held between 0.03 and the default. For example, amount 100 gives 0.08 − 0.02
      // = 0.06, and amount 400 would give 0.0, which is clamped to 0.03.
      foodRefreshTimeBase = Mathf.Clamp(foodRefreshTimeDefault - (amount  * 0.0002f), 0.03f, foodRefreshTimeDefault);
    }
  }
  
  /// <summary>
  /// Raises foodLevel by one while it is below foodMaxLevel and takes 0.002 per level off the base
  /// refresh time. For example, level 2 with base 0.08 gives 0.076. At level 8, nothing changes.
  /// </summary>
  internal void UpgradeFoodLevel()
  {
    if(foodLevel < foodMaxLevel)
    {
      foodLevel++;
      foodRefreshTime = foodRefreshTimeBase - (foodLevel * 0.002f);
    }
  }
  
  /// <summary>
  /// Sets the base and current chance of every drop entry to zero. Then, only while tutorialLevel
  /// is 0 and level 1 has fewer than five victories and fewer than five defeats, it gives entry 2 a
  /// base and current chance of 100.
  /// </summary>
  void ATutorial()
  {
    for(int i = 0; i < DataManager.dropDataList.Length; i++)
    {
      DataManager.dropDataList[i][0] = 0;
      DataManager.dropDataList[i][1] = 0;
    }
    
    if(DataManager.tutorialLevel == 0 && DataManager.levelDataList[1]["victory"] < 5 && DataManager.levelDataList[1]["defeat"] < 5)
    {
      // With both values at 100, the first DropChance roll succeeds. That success lowers the
      // current chance to round(100 × 0.8) = 80, and the next miss puts it back to 100.
      DataManager.dropDataList[2][0] = 100;
      DataManager.dropDataList[2][1] = 100;
    }
  }
  
  /// <summary>
  /// Unity passes true when the app goes into the background and false when it comes back, and this
  /// forwards the flag to OwnOnApplicationPause.
  /// </summary>
  public void OnApplicationPause(bool state)
  {
  	OwnOnApplicationPause (state);
  }
  
  void OwnOnApplicationPause (bool state)
  {
	   // Resuming closes a map pop-up that was already clicked, closes the quit window if it is on
	   // any layer other than 1, clears local notifications and tracks a session start.
	   if(!state)
     {
        if(gameScene == gameScenes.mapMenu && GuiManager.instance != null && GuiManager.instance.popUpShowing && GuiManager.instance.popUpClicked)
        {
          GuiManager.instance.PopUpHide();
        }
      
        // Layer 1 is the hidden layer here, so any other layer means the quit window is currently
        // showing.
        if(PrefabManager.instance != null && PrefabManager.instance.quitWindow != null && PrefabManager.instance.quitWindow.gameObject.layer != 1)
        {
          GuiManager.instance.ToggleQuitWindow(false, true);
        }
      
        ClearLocalNotification();
        
        TrackManager.Track(trackEventNames.sessionStart);
     }
     else
     {
        // Pausing during a running level mutes music, looping sounds and effects and opens the
        // pause window. In every scene it then sets local notifications and tracks a session end.
        if(gameScene == gameScenes.level && gameState == gameStates.running)
        {
          AudioManager.instance.MuteMusic(true);
          AudioManager.instance.MuteLoopingSound(true);
          AudioManager.instance.MuteSfx(true);
          GuiManager.instance.TogglePauseWindow(true);
        }
      
        SetLocalNotification();
        
        TrackManager.Track(trackEventNames.sessionEnd);
     }
  }
  
  void SetLocalNotification ()
  {
  }
  
  void ClearLocalNotification ()
  {
  }
  
  /// <summary>
  /// Averages the lv of every selected unit button and action button and rounds the result. For
  /// example, levels 2, 3 and 5 give 10 / 3 ≈ 3.33, which is stored as 3. With no buttons selected,
  /// averageUpgradeLevel keeps its old value.
  /// </summary>
  internal void SetAverageUpgradeLevel()
  {
    float average = 0.0f;
    
    if(GuiManager.instance.selectedUnitButtonTable.Count + GuiManager.instance.selectedActionButtonTable.Count > 0)
    {
      int index;
      
      foreach (KeyValuePair <int, ButtonController> pair in GuiManager.instance.selectedUnitButtonTable)
      {
        index = IndexOfInt(DataManager.unitList, (int)pair.Value.objectType);
        // Buttons whose type is not found in the data list add nothing to the sum, but they still
        // count in the divisor below.
        if(DataManager.unitDataList.Length > index && DataManager.unitDataList[index] != null)
        {
          average += DataManager.unitDataList[index]["lv"];
        }
      }
      
      foreach (KeyValuePair <int, ButtonController> pair in GuiManager.instance.selectedActionButtonTable)
      {
        index = IndexOfInt(DataManager.actionList, (int)pair.Value.objectType);
        if(DataManager.actionDataList.Length > index && DataManager.actionDataList[index] != null)
        {
          average += DataManager.actionDataList[index]["lv"];
        }
      }
      
      average = average / (GuiManager.instance.selectedUnitButtonTable.Count + GuiManager.instance.selectedActionButtonTable.Count);
      averageUpgradeLevel = Mathf.RoundToInt(average);
    }
    
    // maxLevelReached ends up as the first level, counting from 1, that has no victory, or as the
    // last index if every level has one. If levelDataList has no entries past index 0, it keeps
    // its old value.
    for (int i = 1; i < DataManager.levelDataList.Length; i++)
    {
      maxLevelReached = i;
      if(DataManager.levelDataList[i]["victory"] < 1)
      {
        break;
      }
    }
  }
  
  /// <summary>
  /// Scales carDotDmg by level band. Levels 1–6 halve it (0.1 becomes 0.05), and levels 7–13
  /// multiply it by 1.5 (0.1 becomes 0.15). Any other level, including 0, multiplies it by 0.6 ×
  /// averageUpgradeLevel and clamps the result to 0.25–0.5; for example, an average of 4 gives 0.1
  /// × 2.4 = 0.24, which becomes 0.25. Each call works from the current value, so repeated calls
  /// build on one another.
  /// </summary>
  internal void SetCarDotDmg()
  {
    if(level > 0 && level < 7)
    {
      carDotDmg = carDotDmg * 0.5f;
    }
    else if(level >= 7 && level < 14)
    {
      carDotDmg = carDotDmg * 1.5f;
    }
    else
    {
      carDotDmg = Mathf.Clamp(carDotDmg * (averageUpgradeLevel * 0.6f), 0.25f, 0.5f);
    }
  }
  
  internal void MapDebug()
  {
  }
  
	internal void MapNumbers()
	{
	}
	
	internal void LevelDebug()
	{
	}

	
	/// <summary>
	/// Endless coroutine that does the per-frame motion in one place: it pulls pickups toward the
	/// player, moves walking NPCs and flies bullets along a curve. It yields once per frame and has
	/// no exit, so it runs until it is stopped or the object is destroyed.
	/// </summary>
	internal IEnumerator CustomUpdate()
	{
	 // After a pickup has turned toward its target angle, its collect speed grows by 1.6% each
	 // frame; for example, 5 becomes 5.08 after one frame.
	 float speedRatio = 0.016f;
   
  	while(true)
  	{
      //COLLECT
      for(int i = 0; i < bananaCollect.Count; i++)
      {
        if(bananaCollect[i] == null) continue;
      
        // Only pickups on layer 2 move here. CollectItem moves a pickup to layer 1, which takes it
        // out of this loop.
        if(bananaCollect[i].gameObject.layer == 2)
        {
          // A pickup more than 0.6 units to either side of the player is still travelling. Within
          // that range it counts as arrived.
          if(bananaCollect[i].thisTransform.position.x < PlayerController.instance.thisTransform.position.x - 0.6f || bananaCollect[i].thisTransform.position.x > PlayerController.instance.thisTransform.position.x + 0.6f)
          {
            bananaCollect[i].thisMesh.rotation = Quaternion.RotateTowards(bananaCollect[i].thisMesh.rotation, bananaCollect[i].collectRot, bananaCollect[i].rotateSpeed * Time.deltaTime);
            // It first turns toward collectRot, with its turning speed growing 2% per frame. Once
            // its z rotation is within 0.12 of the target, it flies to a point 0.4 above the
            // player at the pickup's own depth.
            if(bananaCollect[i].thisMesh.rotation.z > bananaCollect[i].collectRot.z - 0.12f && bananaCollect[i].thisMesh.rotation.z < bananaCollect[i].collectRot.z + 0.12f)
            {
              bananaCollect[i].thisTransform.position = Vector3.MoveTowards(bananaCollect[i].thisTransform.position, new Vector3(PlayerController.instance.thisTransform.position.x, PlayerController.instance.thisTransform.position.y + 0.4f, bananaCollect[i].thisTransform.position.z), bananaCollect[i].collectSpeed * Time.deltaTime);
              bananaCollect[i].collectSpeed += bananaCollect[i].collectSpeed * speedRatio;  
            }
            else
            {
              bananaCollect[i].rotateSpeed += bananaCollect[i].rotateSpeed * 0.02f;
            }
          }
          else
          {
            // Items that arrive together play a single sound, because the sound is allowed at most
            // once every 0.05 s.
            if(Time.time > audioCollectTime + 0.05f)
            {
              AudioManager.instance.PlayCollection(audioTypes.playerCollect);
              audioCollectTime = Time.time;
            }
            CollectItem (bananaCollect[i]);
          }
        }
      }
      
      for(int i = 0; i < activeNpcController.Count; i++)
      {
        if(activeNpcController[i] == null) continue;
      
        // Only movable NPCs that are walking or running away are moved. Translate works in local
        // space, moving currentSpeed units per second along moveDirection.
        if(activeNpcController[i].movable)
        {
          if(activeNpcController[i].actionState == NpcController.actionStates.walk || activeNpcController[i].actionState == NpcController.actionStates.runAway)
          {
            activeNpcController[i].thisTransform.Translate(activeNpcController[i].moveDirection * (activeNpcController[i].currentSpeed * Time.deltaTime));
          }
        }
        
        // The rotation lock is applied here after moving and again in LateUpdate.
        activeNpcController[i].rotationLock.LockRotation();
      }
      
      for(int i = 0; i < activeBulletController.Count; i++)
      {
        if(activeBulletController[i] == null) continue;
        
        // shootTime runs from 0 to 1 along the flight. While it is below 1, the bullet moves along
        // the curve; once it reaches 1, the bullet hits.
        if(activeBulletController[i].fly)
        {
          if(activeBulletController[i].shootTime < 1)
          {
            // The aim follows the target only when the target is not on layer 18, the bullet is
            // not dynamite and there is a target controller. Otherwise targetPos stays where it
            // was set at launch.
            if(activeBulletController[i].target.gameObject.layer != 18 && activeBulletController[i].objectType != objectTypes.dynamite && activeBulletController[i].targetController != null)
            {
              // A living target is aimed at its collider's centre x, with the aim height kept. A
              // dead or zero-health target is aimed at its centre x and the bottom of its
              // collider.
              if(activeBulletController[i].targetController.actionState != NpcController.actionStates.dead && activeBulletController[i].targetController.health > 0)
              {
                if(activeBulletController[i].targetController.objectType == objectTypes.player)
                {
                  activeBulletController[i].targetPos = new Vector3(PlayerController.instance.playerCollider.bounds.center.x, activeBulletController[i].targetPos.y, activeBulletController[i].targetPos.z);
                }
                else
                {
                  activeBulletController[i].targetPos = new Vector3(activeBulletController[i].targetController.thisCollider.bounds.center.x, activeBulletController[i].targetPos.y, activeBulletController[i].targetPos.z);
                }
              }
              else
              {
                if(activeBulletController[i].targetController.objectType == objectTypes.player)
                {
                  activeBulletController[i].targetPos = new Vector3(PlayerController.instance.playerCollider.bounds.center.x, PlayerController.instance.playerCollider.bounds.min.y, activeBulletController[i].targetPos.z);
                }
                else
                {
                  activeBulletController[i].targetPos = new Vector3(activeBulletController[i].targetController.thisCollider.bounds.center.x, activeBulletController[i].targetController.thisCollider.bounds.min.y, activeBulletController[i].targetPos.z);
                }
              }
            }
            
            // Quadratic Bézier from startPos through controlPos to targetPos. Because targetPos is
            // refreshed above, the end of the curve follows a moving target.
            activeBulletController[i].thisTransform.position = BezierCurve (ref activeBulletController[i].startPos, ref activeBulletController[i].controlPos, ref activeBulletController[i].targetPos, ref activeBulletController[i].shootTime);
            if(activeBulletController[i].objectType != objectTypes.dynamite)
            {
              activeBulletController[i].thisMesh.localRotation = Quaternion.Slerp(activeBulletController[i].startRotation, activeBulletController[i].endRotation, activeBulletController[i].shootTime);
            }
            // shootTime advances by moveSpeed per second. For example, a moveSpeed of 2 covers the
            // whole flight in about 0.5 s.
            activeBulletController[i].shootTime += activeBulletController[i].moveSpeed * Time.deltaTime;
          }
          else
          {
            // Clearing fly before HitStart means the bullet snaps to its target once and calls
            // HitStart only once, because this branch is skipped from then on.
            activeBulletController[i].fly = false;
            activeBulletController[i].thisTransform.position = activeBulletController[i].targetPos;
            activeBulletController[i].HitStart();
          }
        }
      }
      
      yield return null;
  	}
	}
  
  /// <summary>
  /// Runs after the frame's Update calls and animation step, and calls LockRotation again on every
  /// active NPC, so the lock is the last thing applied before rendering.
  /// </summary>
  public void LateUpdate()
  {
    for(int i = 0; i < activeNpcController.Count; i++)
    {
      if(activeNpcController[i] != null)
      {
        activeNpcController[i].rotationLock.LockRotation();
      }
    }
  }
	
	/// <summary>
	/// Moves the pickup and its children to layer 1, which takes it out of CustomUpdate's collect
	/// loop. A banana also starts BananaCollectFinish as a coroutine on its own controller.
	/// </summary>
	internal void CollectItem (CollectController controller)
	{
    SetLayer(controller.thisTransform, 1);
    
    if(controller.objectType == objectTypes.banana)
    {
      controller.StartCoroutine(controller.BananaCollectFinish (true));
    }
	}
  
  /// <summary>
  /// Takes the first idle instance of a kind and type (making one if the pool is empty), places and
  /// starts it, moves it to the active list and returns its Transform. For enemies and units, a
  /// newPos with y equal to 0 (the default) means "choose a spawn spot", so an explicit position
  /// needs a non-zero y to be kept.
  /// </summary>
  internal Transform AddObject (int objectKind, int objectType, Vector3 newPos = new Vector3())
  {
    // Creates exactly one new instance when the kind, the type or the pool is missing, so index 0
    // below has an object to take.
    if(!objectPoolTable.ContainsKey(objectKind) || !objectPoolTable[objectKind].ContainsKey(objectType) || objectPoolTable[objectKind][objectType].Count < 1)
    {
       PrepareObject (objectKind, objectType);
    }
    
    if(objectKind == (int)objectKinds.enemy || objectKind == (int)objectKinds.unit)
		{
      addNpcController = null;
      addNpcController = npcControllerTable[objectPoolTable[objectKind][objectType][0]];
      
		  if(addNpcController != null)
		  {
  		  // Enemies and unit type 5 enter from the right, beyond the camera's right border. Types
  		  // 38 and 45, and any call with a non-zero y, skip this placement.
  		  if(objectKind == (int)objectKinds.enemy || objectType == 5)
  		  {
          if(objectType != 38 && objectType != 45 && newPos.y == 0)
          {
            // Type 49 always takes lane 0 and sits 13 units past the border. Its y, half the
            // collider height minus 0.3, sets how high its base stands.
            if(objectType == 49)
            {
              addNpcController.SetMeshOffset (0, NewZOffset (0));
              newPos = new Vector3(CameraController.instance.rightBorder + 13f, ((BoxCollider)addNpcController.thisCollider).bounds.size.y * 0.5f - 0.3f, 0f);
            }
            else if(objectType == 27)
            {
              // Type 27 always takes lane 1 and sits 6 units plus its own width past the border.
              addNpcController.SetMeshOffset (1, NewZOffset (1));
              newPos = new Vector3(CameraController.instance.rightBorder + 6f + ((BoxCollider)addNpcController.thisCollider).bounds.size.x, ((BoxCollider)addNpcController.thisCollider).bounds.size.y * 0.5f - 0.33f - 0.1f, 0f);
            }
            else
            {
              // Other enemies take the least used left lane and sit 0.09 lower for each lane
              // index; for example, lane 3 sits 0.27 below lane 0. On level 1 they appear 1 unit
              // inside the border instead of 2 units beyond it.
              int leftOffset = NewOffset(leftPosOffsets);
              addNpcController.SetMeshOffset (leftOffset, NewZOffset (leftOffset));
              if(level == 1)
              {
               newPos = new Vector3(CameraController.instance.rightBorder - 1f + ((BoxCollider)addNpcController.thisCollider).bounds.size.x, ((BoxCollider)addNpcController.thisCollider).bounds.size.y * 0.5f - 0.34f - (leftOffset * 0.09f), 0f);
              }
              else if(objectType == 5)
              {
                newPos = new Vector3(CameraController.instance.rightBorder + 2f + ((BoxCollider)addNpcController.thisCollider).bounds.size.x, ((BoxCollider)addNpcController.thisCollider).bounds.size.y * 0.5f - 0.34f - (leftOffset * 0.09f), 0f);
              }
              else
              {
                newPos = new Vector3(CameraController.instance.rightBorder + 2f + ((BoxCollider)addNpcController.thisCollider).bounds.size.x, ((BoxCollider)addNpcController.thisCollider).bounds.size.y * 0.5f - 0.34f - (leftOffset * 0.09f), 0f);
              }
            }
          }
  		  }
  		  
  		  
        // Units enter from the left. x is 0.2 minus the collider width, so a unit 1 unit wide is
        // placed at −0.8. It takes the least used right lane, dropping 0.09 per lane. Types 18 and
        // 15, and calls with a non-zero y, keep the given position.
        if(objectKind == (int)objectKinds.unit && newPos.y == 0 && objectType != 18 && objectType != 15)
        {
          int rightOffset = NewOffset (rightPosOffsets);
          addNpcController.SetMeshOffset (rightOffset, NewZOffset (rightOffset));
          newPos = new Vector3(0.2f - ((BoxCollider)addNpcController.thisCollider).bounds.size.x, ((BoxCollider)addNpcController.thisCollider).bounds.size.y * 0.5f - 0.3f - (rightOffset * 0.09f), 0f);  
        }
        else if(objectType == 38 || objectType == 45)
        {
          int leftOffset = NewOffset (leftPosOffsets);
          addNpcController.SetMeshOffset (leftOffset, NewZOffset (leftOffset));
          
          float treeY =((BoxCollider)addNpcController.thisCollider).bounds.size.y * 0.5f - 0.3f - (leftOffset * 0.1f);
          
          if(objectType == 38)
          {
            treeY = 9f;
          }
          
          // On level 14 they use the tree at index min(count − 1, 1): the first tree after the
          // home tree when one exists, otherwise the home tree itself.
          if(level == 14)
          {
            newPos = new Vector3(levelTreeList[Mathf.Clamp(levelTreeList.Count - 1, 0, 1)].position.x + UnityEngine.Random.Range(3.5f, 5f), treeY, 0f);
          }
          else
          {
            int random;
            
            // Integer Random.Range leaves out its upper bound. With 5 trees, Range(0, 4) picks
            // from 0–3, so the last tree in the list is never chosen; with only the home tree,
            // Range(0, 0) returns 0. Level 15 always uses an upper bound of at least 1.
            if(level == 15)
            {
              random = UnityEngine.Random.Range(0, Mathf.Clamp(levelTreeList.Count - 1, 1, 20));
            }
            else
            {
              random = UnityEngine.Random.Range(0, Mathf.Clamp(levelTreeList.Count - 1, 0, 20));
            }
            
            // Avoids repeating the previous tree. It steps down one index, or up from 0, staying
            // within the last valid index.
            if(random == oldTreePosSpawn)
            {
              if(random > 0)
              {
                random--;
              }
              else
              {
                random = Mathf.Clamp(random + 1, 0, levelTreeList.Count - 1);
              }
            }
            
            oldTreePosSpawn = random;
            
            newPos = new Vector3(levelTreeList[random].position.x + UnityEngine.Random.Range(3.5f, 5f), treeY, 0f);
          }
          
	        // A spot past the camera's right border is moved back next to the home tree.
	        if(newPos.x > CameraController.instance.rightBorder)
	        {
	          newPos = new Vector3(instance.homeTree.position.x + UnityEngine.Random.Range(3.5f, 5f), treeY, 0f);
	        }
          
        }
        
        addNpcController.thisTransform.position = newPos;
        
        if(objectKind == (int)objectKinds.enemy)
        {
          // Pooled enemies get zero rotation about z and the shared unitMaterial back before
          // reuse, so whatever an earlier use left on this instance is undone.
          addNpcController.thisTransform.rotation = Quaternion.AngleAxis(0, Vector3.forward);
          
          if(addNpcController.thisMeshRenderer.sharedMaterial != PrefabManager.instance.unitMaterial)
          {
            addNpcController.thisMeshRenderer.sharedMaterial = PrefabManager.instance.unitMaterial;
          }
        }
        
        // Started and then added to the active list, so CustomUpdate moves it from the next frame
        // on.
        addNpcController.DefaultStart();
        
        activeNpcController.Add (addNpcController);
		  }
    }
    else
    {
    	// Other kinds take newPos exactly as given. Only bullets and actions are started here; a
    	// pickup is just placed.
    	objectPoolTable[objectKind][objectType][0].position = newPos;
    	
    	if (objectKind == (int)objectKinds.bullet)
			{
        addBulletController = null;
        addBulletController = bulletControllerTable[objectPoolTable[objectKind][objectType][0]];
        
			if(addBulletController != null)
			{
				addBulletController.DefaultStart();
        
				activeBulletController.Add (addBulletController);
			}
			}
			else if(objectKind == (int)objectKinds.action)
			{
				actionControllerTable[objectPoolTable[objectKind][objectType][0]].DefaultStart();
			}
		}
    
    // The instance moves from the front of the pool to the end of the active list. The return
    // value is that last active entry, which is the object just taken.
    objectListTable[objectKind][objectType].Add(objectPoolTable[objectKind][objectType][0]);
    objectPoolTable[objectKind][objectType].RemoveAt(0);
    
    return objectListTable[objectKind][objectType][objectListTable[objectKind][objectType].Count - 1];
  }
  
  /// <summary>
  /// Instantiates amount copies of the prefab registered for objectType, parks them at (0, −50),
  /// adds them to the idle pool and registers each controller under its kind. It stops at the first
  /// copy if the type has no prefab, so an early return can leave fewer than amount copies.
  /// </summary>
  public void PrepareObject(int objectKind, int objectType, int amount = 1)
  {
    for(int i = 0; i < amount; i++)
    {
      preSampleAnim = false;
      if(PrefabManager.instance.prefabTable.ContainsKey(objectType) == false || PrefabManager.instance.prefabTable[objectType] == null)
      {
        return;
      }
      
      prepareTransform = (Transform)Instantiate(PrefabManager.instance.prefabTable[objectType], new Vector2(0f, -50), Quaternion.identity);
      
      // The first use of a kind creates both its pool dictionary and its active dictionary. The
      // first use of a type creates both of its lists and marks that copy for animation
      // pre-sampling.
      if(objectPoolTable.ContainsKey(objectKind) == false)
      {
      	Dictionary <int, List <Transform>> newObjectPoolList = new Dictionary <int, List <Transform>> ();
      	objectPoolTable.Add(objectKind, newObjectPoolList);
      	
        Dictionary <int, List <Transform>> newObjectList = new Dictionary <int, List <Transform>> ();
        objectListTable.Add(objectKind, newObjectList);
      }
      
      if(objectPoolTable[objectKind].ContainsKey(objectType) == false)
      {
        List <Transform> newPoolList = new List <Transform> ();
        objectPoolTable[objectKind].Add(objectType, newPoolList);
        
        List <Transform> newList = new List <Transform> ();
      	objectListTable[objectKind].Add(objectType, newList);
      	preSampleAnim = true;
      }
      
      objectPoolTable[objectKind][objectType].Add(prepareTransform);
      
      // Each kind is registered in its own controller table. A kind not listed here gets pooled
      // but has no controller entry.
      switch (objectKind)
      {
      	case (int)objectKinds.unit :
      
          npcControllerTable.Add(prepareTransform, prepareTransform.GetComponent <NpcController> ());
          
          if(preSampleAnim)
          {
            PreSampleAnimation(npcControllerTable[prepareTransform].thisAnimation);
          }
          
        break;

				case (int)objectKinds.enemy :
          
          npcControllerTable.Add(prepareTransform, prepareTransform.GetComponent <NpcController> ());
          
          if(preSampleAnim)
          {
            PreSampleAnimation(npcControllerTable[prepareTransform].thisAnimation);
          }
          
        break;

        case (int)objectKinds.pickup :
        
          collectControllerTable.Add (prepareTransform, prepareTransform.GetComponent <CollectController> ());
          
          if(preSampleAnim)
          {
            PreSampleAnimation(collectControllerTable[prepareTransform].thisAnimation);
          }
          
        break;

        case (int)objectKinds.action :
        
          actionControllerTable.Add (prepareTransform, prepareTransform.GetComponent <ActionController> ());
          
          if(preSampleAnim)
          {
            PreSampleAnimation(actionControllerTable[prepareTransform].thisAnimation);
          }
          
        break;
        
        case (int)objectKinds.bullet :
        
          bulletControllerTable.Add (prepareTransform, prepareTransform.GetComponent <BulletController> ());
          
          if(preSampleAnim)
          {
            PreSampleAnimation(bulletControllerTable[prepareTransform].thisAnimation);
          }
          
        break;
      }
    }
  }
  
  /// <summary>
  /// Returns the lane with the lowest count, taking the earliest index on a tie, and counts it as
  /// taken. For example, counts {1, 0, 0, 2, …} give lane 1 and become {1, 1, 0, 2, …}.
  /// </summary>
  internal int NewOffset (int[] posOffsets)
  {
    int min = 100;
    int index = 0;
    int start = 0;
    
    // A reference comparison picks out the left array. There, level 66 skips lanes 0–1 and level 0
    // skips lane 0; the right array always starts at lane 0.
    if(posOffsets == leftPosOffsets)
    {
      if(level == 66)
      {
        start = 2;
      }
      else if(level == 0)
      {
        start = 1;
      }
    }
    
    for(int i = start; i < posOffsets.Length; i++)
    {
        if(posOffsets[i] < min)
        {
          index = i;
          min = posOffsets[i];
        }
    }
    
    posOffsets[index]++;
    return index;
  }
  
  /// <summary>
  /// Same least-used rule as NewOffset, applied to the six depth slots of the given lane. The
  /// chosen slot is counted as taken before it is returned.
  /// </summary>
  internal int NewZOffset (int offset)
  {
    int min = 100;
    int index = 0;
    
    for(int i = 0; i < zPosOffsets[offset].Length; i++)
    {
        if(zPosOffsets[offset][i] < min)
        {
          index = i;
          min = zPosOffsets[offset][i];
        }
    }
    
    zPosOffsets[offset][index]++;
    return index;
  }
  
  /// <summary>
  /// Returns an object to its pool. It parks the object at (0, −50) and moves it from the active
  /// list to the end of the pool. For NPCs it also frees the lane and depth slot, resets the
  /// material and sets the idle layer. A negative objectOffset skips freeing the lane and slot.
  /// </summary>
  internal void RemoveObject (int objectKind, int objectType, Transform objectTransform, int objectOffset)
  {
    objectTransform.position = new Vector2(0f, -50);
    objectListTable[objectKind][objectType].Remove(objectTransform);
    objectPoolTable[objectKind][objectType].Add(objectTransform);
    
    if(objectKind == (int)objectKinds.enemy || objectKind == (int)objectKinds.unit)
    {
  		removeNpcController = npcControllerTable[objectTransform];
  		
  		activeNpcController.Remove(removeNpcController);
  		removeNpcController.thisMeshRenderer.sharedMaterial = PrefabManager.instance.unitMaterial;
  		
  		if(objectOffset >= 0)
  		{
  		  // Each count is clamped at 0, so freeing the same slot twice cannot make it negative.
  		  // thisZOffset must be the slot AddObject gave this NPC, otherwise the wrong slot is
  		  // freed.
  		  zPosOffsets[objectOffset][removeNpcController.thisZOffset] = Mathf.Clamp(zPosOffsets[objectOffset][removeNpcController.thisZOffset] - 1, 0, 100);
  		}
  		
	    // Enemies and unit type 5 give back a left lane; other units give back a right lane. The
	    // idle layer is 13 for enemies and 16 for units.
	    if(objectKind == (int)objectKinds.enemy || objectType == 5)
	    {
  		  if(objectOffset >= 0)
  		  {
  		    leftPosOffsets[objectOffset] = Mathf.Clamp(leftPosOffsets[objectOffset] - 1, 0, 100);
  		  }
  		  if(objectKind == (int)objectKinds.enemy)
  		  {
  			  objectTransform.gameObject.layer = 13;
  		  }
  		  else
  		  {
  			  objectTransform.gameObject.layer = 16;
  		  }
	    }
	    else if(objectKind == (int)objectKinds.unit)
	    {
  			objectTransform.gameObject.layer = 16;
  		  
  		  if(objectOffset >= 0)
  		  {
  		    rightPosOffsets[objectOffset] = Mathf.Clamp(rightPosOffsets[objectOffset] - 1, 0, 100);
  		  }
	    }
	  }
	  else if(objectKind == (int)objectKinds.pickup && objectTransform.gameObject.layer != 0)
	  {
			SetLayer(objectTransform, 0);
	  }
	  else if (objectKind == (int)objectKinds.bullet)
		{
			// Taking the bullet off the active list stops CustomUpdate from flying it.
			activeBulletController.Remove(bulletControllerTable[objectTransform]);
		}
  }
  

  /// <summary>
  /// Rolls a drop for one enemy and item pair in the endless tables and adjusts the current chance.
  /// After a hit, a chance above base resets to base, otherwise it becomes 80% of base. After a
  /// miss, a chance below base resets to base, otherwise it grows by 10%. With base 20, the results
  /// go: miss → 22, miss → 24.2, hit → 20, hit → 16, miss → 20.
  /// </summary>
  internal bool DropChanceItem(int enemyType, int objectType)
  {
    int enemyIndex = IndexOfInt(DataManager.enemyList, enemyType);
    int objectIndex = IndexOfInt(DataManager.inventoryList, objectType);
    
    
    // Unknown ids or tables too short for these indexes return false without changing anything.
    if(enemyIndex >= 0 && objectIndex >= 0 && DataManager.endlessDropDataListBase.Length > enemyIndex
      && DataManager.endlessDropDataListBase[enemyIndex].Length > objectIndex
      && DataManager.endlessDropDataListCurrent.Length > enemyIndex
      && DataManager.endlessDropDataListCurrent[enemyIndex].Length > objectIndex)
    {
      float dropBase = DataManager.endlessDropDataListBase[enemyIndex][objectIndex];
      float dropCurrent = DataManager.endlessDropDataListCurrent[enemyIndex][objectIndex];
      
      // randomChance runs from 1 to 100, so a chance of 100 always succeeds and a chance of 1
      // succeeds once in 100.
      int randomChance = UnityEngine.Random.Range(0, 100) + 1;
      
      if(randomChance <= dropCurrent)
      {
        if(dropCurrent > dropBase)
        {
          DataManager.endlessDropDataListCurrent[enemyIndex][objectIndex] = dropBase;
        }
        else
        {
          DataManager.endlessDropDataListCurrent[enemyIndex][objectIndex] = dropBase * 0.8f;
        }
      
        return true;
      }
      else
      {
        if(dropCurrent < dropBase)
        {
          DataManager.endlessDropDataListCurrent[enemyIndex][objectIndex] = dropBase;
        }
        else
        {
          DataManager.endlessDropDataListCurrent[enemyIndex][objectIndex] = dropCurrent * 1.1f;
        }
      
        return false;
      }
    }
    
    return false;
  }
  
  /// <summary>
  /// Uses the same adaptive rule as DropChanceItem on dropDataList, rounding to integers. With base
  /// 10, the results go: miss → 11, miss → round(12.1) = 12, hit → 10, hit → 8. objectType must be
  /// present in dropList, because the index found is used directly.
  /// </summary>
  internal bool DropChance(int objectType)
  {
    int baseIndex = IndexOfInt(DataManager.dropList, objectType);
    
    int dropBase = DataManager.dropDataList[baseIndex][0];
    int dropCurrent = DataManager.dropDataList[baseIndex][1];
    
    int randomChance = UnityEngine.Random.Range(0, 100) + 1;
    
    if(randomChance <= dropCurrent)
    {
      if(dropCurrent > dropBase)
      {
        DataManager.dropDataList[baseIndex][1] = dropBase;
      }
      else
      {
        DataManager.dropDataList[baseIndex][1] = Mathf.RoundToInt(dropBase * 0.8f);
      }

      return true;
    }
    else
    {
      if(dropCurrent < dropBase)
      {
        DataManager.dropDataList[baseIndex][1] = dropBase;
      }
      else
      {
        DataManager.dropDataList[baseIndex][1] = Mathf.RoundToInt(dropCurrent * 1.1f);
      }
      
      return false;
    }
  }
  
  /// <summary>
  /// Every tree except the home tree spawns its food at once.
  /// </summary>
  internal void InstantBananaSpawn()
  {
    for(int i = 0; i < levelTreeList.Count; i++)
    {
      treeController = treeControllerTable[levelTreeList[i]];

      if(treeController.homeTree == false)
      {
        treeController.SpawnFoodInstant();
      }
    }
  }
  
	/// <summary>
	/// Starts repeating SpawnFood on every tree that is not falling or dead, or restarts it. The
	/// repeat interval is the tree count plus 2, clamped to 2–8 s; for example, four trees, home
	/// tree included, repeat every 6 s.
	/// </summary>
	internal void StartBananaSpawn()
	{
	  for(int i = 0; i < levelTreeList.Count; i++)
	  {
	    treeController = treeControllerTable[levelTreeList[i]];

	    if(treeController.actionState != TreeController.actionStates.fall && treeController.actionState != TreeController.actionStates.dead)
		  {
	      // A tree that is already spawning restarts after 1–2 s. A tree that is not yet spawning
	      // first waits count × 2 + 2 to 3 s, so four trees start after 10–11 s.
	      if(treeControllerTable[levelTreeList[i]].IsInvoking("SpawnFood") == true)
	      {
	        treeController.CancelInvoke("SpawnFood");
          treeController.InvokeRepeating("SpawnFood", 1f + UnityEngine.Random.value, Mathf.Clamp(levelTreeList.Count + 2, 2, 8));
	      }
        else
        {
          treeController.InvokeRepeating("SpawnFood", levelTreeList.Count * 2 + (2f + UnityEngine.Random.value), Mathf.Clamp(levelTreeList.Count + 2, 2, 8));
        }
		  }
	  }
	}
	
	/// <summary>
	/// Coroutine that resets the award counters, clears the pool table, pre-creates pooled enemies
	/// for the spawn list (or a fixed endless set for level 0) and adds 30 enemies for balance
	/// spawns. It then runs PrepareScene and PrepareBasic in that order. Each 0.01 s wait spreads
	/// the Instantiate calls over frames.
	/// </summary>
	internal IEnumerator PrepareLevel()
	{
    leafLevelAward = 0;
    acornLevelCollected = 0;
    
	  objectPoolTable.Clear();
	  
            //SPAWN
    if(level != 0)
    {
      currentSpawnList = LevelData.GetSpawnList(level);

	    // Each row has two columns, so Length / 2 is the row count. Row (3, 7) adds 3 s and pools
	    // one type-7 enemy; row (5, −1) is a banner, so it adds only the 5 s.
	    for(int i = 0; i < currentSpawnList.Length / 2; i++)
	    {
        levelTotalTime += currentSpawnList[i, 0];
	      if(currentSpawnList[i, 1] >= 0)
	      {
          PrepareObject((int)objectKinds.enemy, currentSpawnList[i, 1]);
	        yield return new WaitForSeconds (0.01f);
          // Only real enemy rows are counted, so banner rows never hold back level completion.
          enemiesAmount ++;
	      }
	    }
	  }
    else
    {
      // Endless mode starts with wave list 0 and pools 14 copies of each endless type, with 8 of
      // type 27 and 18 of type 37. Type 00 appears twice, so it gets 28.
      currentSpawnList = LevelData.GetEndlessSpawnList(0);
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 00);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 07);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 34);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 35);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 08);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 09);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 00);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 10);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 12);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 13);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 8; i++)
      {
        PrepareObject((int)objectKinds.enemy, 27);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 18; i++)
      {
        PrepareObject((int)objectKinds.enemy, 37);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 38);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 42);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 43);
        yield return new WaitForSeconds (0.01f);
      }
      
      for(int i = 0; i < 14; i++)
      {
        PrepareObject((int)objectKinds.enemy, 45);
        yield return new WaitForSeconds (0.01f);
      }
    }
            //SPAWN
    
    if(level == 0 || level > 7)
    {
      for(int i = 0; i < 15; i++)
      {
        PrepareObject((int)objectKinds.enemy, 34);
        
        yield return new WaitForSeconds (0.01f);
      }

      for(int i = 0; i < 15; i++)
      {
        PrepareObject((int)objectKinds.enemy, 35);
        
        yield return new WaitForSeconds (0.01f);
      }
    }
    else
    {
      for(int i = 0; i < 15; i++)
      {
        PrepareObject((int)objectKinds.enemy, 00);
        
        yield return new WaitForSeconds (0.01f);
      }

      for(int i = 0; i < 15; i++)
      {
        PrepareObject((int)objectKinds.enemy, 07);
        
        yield return new WaitForSeconds (0.01f);
      }
    }

    // PrepareBasic sizes the banana pool from treeControllerTable, so it has to run after
    // PrepareScene has created the trees.
    yield return StartCoroutine(PrepareScene());
    
    yield return StartCoroutine(PrepareBasic());
	}
  
  /// <summary>
  /// Builds the level scene in dependency order. The background runs first because on level 0 it
  /// randomizes the tree positions that levelWidth is then computed from. The stop, the truck and
  /// the pre-show are placed from levelWidth. Trees come before ropes, because ropes attach to
  /// entries in levelTreeList.
  /// </summary>
  internal IEnumerator PrepareScene()
	{
    // Every scene object created below is parented to this Level root.
    levelTransform = new GameObject("Level").transform;
    
    PrepareBackground ();
    yield return new WaitForSeconds (0.01f);

    PrepareGrass ();
    yield return new WaitForSeconds (0.01f);
    
    Transform playerGround = (Transform)Instantiate(PrefabManager.instance.playerGround, new Vector3(0, -5.68f, 0), Quaternion.identity);
    playerGround.parent = levelTransform;
    yield return new WaitForSeconds (0.01f);
    
    // For example, a last tree at x 40 gives a width of 45.7.
    levelWidth = DataManager.levelTreePos[level][DataManager.levelTreePos[level].Length - 1] + 5.7f;
    levelWidthOriginal = levelWidth;
    
    PrepareLevelStop ();
    yield return new WaitForSeconds (0.01f);
    
    PrepareEnemyPreShow ();
    yield return new WaitForSeconds (0.1f);
    
    yield return StartCoroutine(PrepareTrees());
    yield return StartCoroutine(PrepareRope());
    
    if(level == 1)
    {
      PrepareLastTreeBlock();
    }
	}
  
  /// <summary>
  /// Tiles the background from x −10 in steps of the prefab's x scale, making the tree count plus
  /// three tiles in all. Only the first tile's renderer is kept, because SetLevelTheme changes that
  /// renderer's shared material.
  /// </summary>
  private void PrepareBackground()
  {
	  float xpos = -10;
    Transform tempTransform = (Transform)Instantiate (PrefabManager.instance.background, new Vector3(xpos, 2.7f, 30f), Quaternion.identity);
    tempTransform.parent = levelTransform;
    backgroundRenderer = tempTransform.GetComponent<Renderer>();
    
    for(int i = 0; i < DataManager.levelTreePos[level].Length + 2; i++)
    {
      xpos += PrefabManager.instance.background.localScale.x;
      tempTransform = (Transform)Instantiate (PrefabManager.instance.background, new Vector3(xpos, 2.7f, 30f), Quaternion.identity);
      tempTransform.parent = levelTransform;
    }
    
    // Endless mode picks theme 1–4 at random (the integer upper bound is excluded) and rebuilds
    // tree positions, each 7–10 units after the one before, for example 8, 17, 24.
    if(level == 0)
    {
      SetLevelTheme (UnityEngine.Random.Range(1, 5));
      
      int xpos2 = 0;
      for(int i = 0; i < DataManager.levelTreePos[0].Length; i++)
      {
        xpos2 += UnityEngine.Random.Range(7, 11);
        DataManager.levelTreePos[0][i] = xpos2;
      }
    }
    else if((level > 0 && level < 7) || (level > 7 && level < 10) || level == 30 || level == 31 || (level > 39 && level < 42) || level == 44 || (level > 50 && level < 57))
    {
      SetLevelTheme (1);
    }
    else if(level == 7 || (level > 9 && level < 17) || (level > 44 && level < 51) || level == 54)
    {
      SetLevelTheme (2);
    }
    else if(level > 16 && level < 29)
    {
      SetLevelTheme (3);
    }
    else if(level > 28 && level < 57)
    {
      SetLevelTheme (4);
    }
    else if(level > 56)
    {
      SetLevelTheme (5);
    }
  }
  
  /// <summary>
  /// Loads the Background_0N texture into the background's shared material and sets a grass tint on
  /// the grass prefab's shared material. Any theme number outside 1–5 falls back to theme 1.
  /// Nothing changes when backgroundRenderer is null.
  /// </summary>
  private void SetLevelTheme(int theme)
  {
    if(backgroundRenderer != null)
    {
      Renderer grassRenderer = PrefabManager.instance.grassLine.GetComponent<Renderer>();

      switch (theme)
      {
        case 1:
          backgroundRenderer.sharedMaterial.mainTexture = Resources.Load("Background_01", typeof(Texture)) as Texture;
          grassRenderer.sharedMaterial.color = new Color(0.12f, 0.16f, 0f, 1f);
        break;
        case 2:
          backgroundRenderer.sharedMaterial.mainTexture = Resources.Load("Background_02", typeof(Texture)) as Texture;
          grassRenderer.sharedMaterial.color = new Color(0.17f, 0.13f, 0f, 1f);
        break;
        case 3:
          backgroundRenderer.sharedMaterial.mainTexture = Resources.Load("Background_03", typeof(Texture)) as Texture;
          grassRenderer.sharedMaterial.color = new Color(0.14f, 0.13f, 0f, 1f);
        break;
        case 4:
          backgroundRenderer.sharedMaterial.mainTexture = Resources.Load("Background_04", typeof(Texture)) as Texture;
          grassRenderer.sharedMaterial.color = new Color(0.13f, 0.13f, 0.13f, 1f);
        break;
        case 5:
          backgroundRenderer.sharedMaterial.mainTexture = Resources.Load("Background_05", typeof(Texture)) as Texture;
          grassRenderer.sharedMaterial.color = new Color(0.13f, 0.14f, 0.05f, 1f);
        break;
        default:
          backgroundRenderer.sharedMaterial.mainTexture = Resources.Load("Background_01", typeof(Texture)) as Texture;
          grassRenderer.sharedMaterial.color = new Color(0.12f, 0.16f, 0f, 1f);
        break;
      }
    }
  }
  
  /// <summary>
  /// Recomputes the width for normal levels. With only the home tree left it becomes 9; otherwise
  /// it is the last tree's x plus 6.2. If the truck is in baseMode, it also starts the truck moving
  /// and the stop sign following it.
  /// </summary>
  internal void SetLevelWidth()
  {
    if(level > 0 && levelTreeList.Count >= 1 && levelTreeList[levelTreeList.Count - 1] != null)
    {
      if(levelTreeList.Count == 1)
      {
        levelWidth = 9;
      }
      else
      {
        levelWidth = levelTreeList[levelTreeList.Count - 1].position.x + 6.2f;
      }
      
      if(bigTruck.baseMode)
      {
        bigTruck.enemyController.StartCoroutine(bigTruck.enemyController.BigTruckMove());
        StartCoroutine(MoveStopSign());
      }
    }
  }
  
  /// <summary>
  /// Lays the tree count plus three grass strips, the first one step to the right of x −10, at a
  /// depth of −80.
  /// </summary>
  private void PrepareGrass()
  {
	  float xpos = -10;
    for(int i = 0; i < DataManager.levelTreePos[level].Length + 3; i++)
    {
      xpos += PrefabManager.instance.grassLine.localScale.x;
      grassLine = (Transform)Instantiate (PrefabManager.instance.grassLine, new Vector3(xpos, -1.1f, -80f), Quaternion.identity);
      grassLine.parent = levelTransform;
    }
  }
  
  /// <summary>
  /// Level 66 gets the big factory at width + 6.5. Every other level gets the type-49 enemy at
  /// width + bigTruckOffset, and its y of 1.69 makes AddObject keep that position. The stop sign
  /// always goes at width + 2.6.
  /// </summary>
  private void PrepareLevelStop()
  {
    if(level == 66)
    {
      factoryBig = (Transform)Instantiate (PrefabManager.instance.factoryBigMesh, new Vector3(levelWidth + 6.5f, 4.4f, 1f), Quaternion.identity);
      factoryBig.parent = levelTransform;
    }
    else
    {
      AddObject ((int)objectKinds.enemy, 49, new Vector3(levelWidth + bigTruckOffset, 1.69f, -1f));
    }
    
    stopSign = (Transform)Instantiate (PrefabManager.instance.stopSign, new Vector3(levelWidth + 2.6f, -0.5f, -6.5f), Quaternion.identity);
    stopSign.parent = levelTransform;
  }
  
  /// <summary>
  /// Loads the prefab named PreShow plus the level number (level 1 uses PreShowTutorial0 or 1) and
  /// places it 15.6 units past the level width.
  /// </summary>
  private void PrepareEnemyPreShow()
  {
    if(level == 1)
    {
      preShow = (Transform)Instantiate(Resources.Load("PreShowTutorial" + Mathf.Clamp(DataManager.tutorialLevel, 0, 1), typeof(Transform)), new Vector3(levelWidth + 15.6f, 0f, -1f), Quaternion.identity);
    }
    else
    {
      preShow = (Transform)Instantiate(Resources.Load("PreShow" + level, typeof(Transform)), new Vector3(levelWidth + 15.6f, 0f, -1f), Quaternion.identity);
      
      // When the level's unlock is already held — kind 12 with status 1, or kinds 0, 8 or 11 whose
      // unit, action or special entry has a non-zero lv — it turns off the unlock objects, found
      // by tag among the active objects.
      if((DataManager.levelDataList[level]["unlockKind"] == 12 && DataManager.levelDataList[level]["status"] == 1) || (DataManager.levelDataList[level]["unlockKind"] == 0 && DataManager.unitDataList[IndexOfInt(DataManager.unitList, DataManager.levelDataList[level]["unlockType"])]["lv"] != 0) || (DataManager.levelDataList[level]["unlockKind"] == 8 && DataManager.actionDataList[IndexOfInt(DataManager.actionList, DataManager.levelDataList[level]["unlockType"])]["lv"] != 0) || (DataManager.levelDataList[level]["unlockKind"] == 11 && DataManager.specialUnlockDataList[IndexOfInt(DataManager.specialUnlockList, DataManager.levelDataList[level]["unlockType"])]["lv"] != 0))
      {
        GameObject newObj = GameObject.FindGameObjectWithTag("unlockFadeOut");
        if(newObj != null)
        {
          newObj.transform.parent.gameObject.SetActive(false);
        }
        
        newObj = GameObject.FindGameObjectWithTag("unlock");
        if (newObj != null)
        {
          newObj.gameObject.SetActive(false);
        }
      }
    }
    
    preShowEnemy = preShow.Find("Enemy");
    
    Animation[] preShowAnimations = preShow.GetComponentsInChildren<Animation>();
    // Every idle clip in the pre-show runs at 1.3 times its speed.
    foreach(Animation n in preShowAnimations)
    {
      if(n["idle"] != null)
      {
        n["idle"].speed = 1.3f;
      }
    }

    preShow.parent = levelTransform;
  }
  
	/// <summary>
	/// Places the home tree at x 0, then one tree at each levelTreePos entry, registering each in
	/// levelTreeList and treeControllerTable. It also scales each tree's health and takes the right
	/// rope off the last tree.
	/// </summary>
	private IEnumerator PrepareTrees ()
	{
	  TreeController treeController;
    
	  treeController = ((TreeController)Instantiate(PrefabManager.instance.homeTree, new Vector3(0, 3.1f, 0), Quaternion.identity));
    homeTree = treeController.thisTransform;
    
    levelTreeList.Add(homeTree);
    treeControllerTable.Add (homeTree, treeController);
    homeTree.parent = levelTransform;
    
    yield return new WaitForSeconds(0.1f);
    
    float treeZPos = 0.2f;
    
    // The factor is 1 + 0.12 per tree, capped at 2. For example, five trees give 1.6.
    float hpIncreaseFactor = Mathf.Clamp(DataManager.levelTreePos[level].Length * 0.12f + 1f, 1f, 2f);
    
    for (int i = 0; i < DataManager.levelTreePos[level].Length; i++)
    {
      treeController = ((TreeController)Instantiate(PrefabManager.instance.tree, new Vector3(DataManager.levelTreePos[level][i], 4.1f, treeZPos), Quaternion.identity));
      levelTreeList.Add(treeController.thisTransform);
    	treeControllerTable.Add (treeController.thisTransform, treeController);
      treeController.thisTransform.parent = levelTransform;
      

      if(treeZPos == 0f)
      {
        treeZPos = 0.21f;
      }
      else if(treeZPos == 0.01f)
      {
        treeZPos = 0.22f;
      }
      else
      {
        treeZPos = 0.2f;
      }

      // Tree i gets floor(health × (factor − 0.12 i)), never below its prefab health and at most
      // 900. With factor 1.6 and health 100: tree 0 gets 160, tree 2 gets 136, tree 4 gets 112.
      treeController.health = Mathf.Clamp(Mathf.FloorToInt(treeController.health * (hpIncreaseFactor - (i * 0.12f))), treeController.health, 900);
      
      treeController.maxHealth = treeController.health;
      
      if(i == DataManager.levelTreePos[level].Length - 1)
      {
       treeController.haveRightRope = false;
      }
      
      yield return new WaitForSeconds(0.1f);
    }
	}
	
	/// <summary>
	/// Builds one rope between each pair of neighbouring trees. Index i in levelTreeList is the
	/// tree on the rope's left, because the home tree sits at index 0. With trees at 0, 10 and 20,
	/// rope 0 spans 1.3 to 8.85 and rope 1 spans 11.25 to 18.85.
	/// </summary>
	private IEnumerator PrepareRope ()
	{
    RopeController ropeController;
    Vector3 ropePos;
    
    for (int i = 0; i < DataManager.levelTreePos[level].Length; i++)
    {
      if(i == 0)
      {
        ropePos = new Vector3(1.3f, 5.9f, 0f);
      }
      else
      {
        ropePos = new Vector3(DataManager.levelTreePos[level][i-1] + 1.25f, 5.91f, 0f);
      }
      
      ropeController = ((RopeController)Instantiate(PrefabManager.instance.rope, ropePos, Quaternion.identity));
      levelRopeList.Add(ropeController.thisTransform);
      
      ropeController.pointB.transform.position = new Vector2(DataManager.levelTreePos[level][i] - 1.15f, 5.91f);
      ropeController.BuildRope();

  		// The left tree's right joint holds the rope's first rigidbody, and the right tree's left
  		// joint holds its last one.
  		treeControllerTable[levelTreeList[i]].rightJoint.connectedBody = ropeController.ropeRigidbodies[0];
      if(i < levelTreeList.Count - 1)
      {
  		treeControllerTable[levelTreeList[i+1]].leftJoint.connectedBody = ropeController.ropeRigidbodies[ropeController.ropeRigidbodies.Length -1];
      }
      
      ropeControllerTable.Add (ropeController.thisTransform, ropeController);
      ropeController.thisTransform.parent = levelTransform;
            
      yield return new WaitForSeconds (0.1f);
    }
	}
	
	/// <summary>
	/// On level 1, adds a layer-14 box collider as a child of the last tree, 1.5 units right and
	/// 1.3 units up.
	/// </summary>
	private void PrepareLastTreeBlock()
	{
	  GameObject blockGo = new GameObject("Block");
    blockGo.layer = 14;
	  blockGo.AddComponent<BoxCollider>();
    blockGo.transform.parent = levelTreeList[levelTreeList.Count -1];
    blockGo.transform.localPosition = new Vector2(1.5f, 1.3f);
	}
  
  /// <summary>
  /// Every 0.1 s, while the stop sign's x is more than levelWidth + 3, it moves the sign to 3.2
  /// units left of the truck, but only once the truck's left edge is more than 8 units right of the
  /// camera's x.
  /// </summary>
  IEnumerator MoveStopSign()
  {
    while(stopSign.position.x > levelWidth + 3)
    {
      if(CameraController.instance.thisTransform.position.x + 8 < bigTruck.thisCollider.bounds.min.x)
      {
        stopSign.position = new Vector3(bigTruck.transform.position.x - 3.2f, stopSign.position.y, stopSign.position.z);
      }
      
      yield return new WaitForSeconds(0.1f);
    }
  }
  
  /// <summary>
  /// Fills the pickup pools. Type 06 gets five per tree entry plus five (four entries give 25), and
  /// the others get fixed counts. Endless mode adds more types, among them the ids that SetPowerUps
  /// treats as power-ups.
  /// </summary>
  private IEnumerator PrepareBasic()
	{
	  PrepareObject((int)objectKinds.pickup, 06, 5 * (treeControllerTable.Count + 1));
    yield return new WaitForSeconds (0.02f);

	  PrepareObject((int)objectKinds.pickup, 28, 15);
    yield return new WaitForSeconds (0.02f);

    PrepareObject((int)objectKinds.pickup, 30, 15);
    yield return new WaitForSeconds (0.02f);
    
    PrepareObject((int)objectKinds.pickup, 29, 15);
    yield return new WaitForSeconds (0.02f);
    
    PrepareObject((int)objectKinds.pickup, 66, 30);
    yield return new WaitForSeconds (0.02f);
    
    if(level == 0)
    {
      PrepareObject((int)objectKinds.pickup, 68, 10);
      yield return new WaitForSeconds (0.02f);
      
      PrepareObject((int)objectKinds.pickup, 52, 6);
      yield return new WaitForSeconds (0.02f);
      
      PrepareObject((int)objectKinds.pickup, 67, 6);
      yield return new WaitForSeconds (0.02f);
      
      PrepareObject((int)objectKinds.pickup, 50, 6);
      yield return new WaitForSeconds (0.02f);
      
      PrepareObject((int)objectKinds.pickup, 51, 6);
      yield return new WaitForSeconds (0.02f);
      
      PrepareObject((int)objectKinds.pickup, 54, 6);
      yield return new WaitForSeconds (0.02f);
      
      PrepareObject((int)objectKinds.pickup, 53, 6);
    }
	}
  
  /// <summary>
  /// Hides any other banner and shows the wave banner by putting it on layer 25. Invoke hides it
  /// again after its show clip's length. A final wave also queues FinalMessage 0.5 s after that.
  /// These Invoke calls name methods as strings, so renaming a method breaks the call silently.
  /// </summary>
  public void WaveMessage (bool final)
  {
    HideMessages();
    AudioManager.instance.PlayCollection(audioTypes.waveMessage);
    
    PrefabManager.instance.manyApproaching.gameObject.layer = 25;
    PrefabManager.instance.manyApproaching.Play("show");
    
    Invoke ("WaveMessageHide", PrefabManager.instance.manyApproaching["show"].length);
    
    if(final)
    {
      Invoke("FinalMessage", (0.5f + PrefabManager.instance.manyApproaching["show"].length));
    }
  }
  
  public void WaveMessageHide()
  {
    PrefabManager.instance.manyApproaching.gameObject.layer = 1;
  }
  
  
  /// <summary>
  /// Shows the final-wave banner only if the level is still running when the queued call arrives;
  /// otherwise it just hides the other banners.
  /// </summary>
  public void FinalMessage ()
  {
    HideMessages();
    
    if(gameState == gameStates.running)
    {
      AudioManager.instance.PlayCollection(audioTypes.waveFinal);
      
      PrefabManager.instance.finalWave.gameObject.layer = 25;
      PrefabManager.instance.finalWave.Play("show");
    
      Invoke("FinalMessageHide", PrefabManager.instance.finalWave["show"].length);
    }
  }
  
  public void FinalMessageHide()
  {
    PrefabManager.instance.finalWave.gameObject.layer = 1;
  }

  
  /// <summary>
  /// Shows the watch-out banner. With finish set to true, it also queues FinishMessage 0.2 s after
  /// the banner's clip, the first time only. Any later call with finish set returns before showing
  /// anything.
  /// </summary>
  public void TruckMessage (bool finish = false)
  {
    if(finish)
    {
      if(finishMessageShown)
      {
        return;
      }
      else
      {
        finishMessageShown = true;
        Invoke("FinishMessage", (0.2f + PrefabManager.instance.watchOut["show"].length));
      }
    }
    
    HideMessages();
    AudioManager.instance.PlayCollection(audioTypes.waveMessage);
    
    PrefabManager.instance.watchOut.gameObject.layer = 25;
    PrefabManager.instance.watchOut.Play("show");
    
    Invoke("TruckMessageHide", PrefabManager.instance.watchOut["show"].length);
  }
  
  public void TruckMessageHide()
  {
    PrefabManager.instance.watchOut.gameObject.layer = 1;
  }
  
  public void FinishMessage ()
  {
    HideMessages();
    AudioManager.instance.PlayCollection(audioTypes.waveFinal);
    
    PrefabManager.instance.finishIt.gameObject.layer = 25;
    PrefabManager.instance.finishIt.Play("show");
  
    Invoke("FinishMessageHide", PrefabManager.instance.finishIt["show"].length);
  }
  
  public void FinishMessageHide()
  {
    PrefabManager.instance.finishIt.gameObject.layer = 1;
  }
  
  /// <summary>
  /// Puts each of the four banners back on layer 1, writing the layer only when it differs.
  /// </summary>
  private void HideMessages ()
  {
    if (PrefabManager.instance.manyApproaching.gameObject.layer != 1)
    {
      PrefabManager.instance.manyApproaching.gameObject.layer = 1;
    }
    if (PrefabManager.instance.finalWave.gameObject.layer != 1)
    {
      PrefabManager.instance.finalWave.gameObject.layer = 1;
    }
    if (PrefabManager.instance.watchOut.gameObject.layer != 1)
    {
      PrefabManager.instance.watchOut.gameObject.layer = 1;
    }
    if (PrefabManager.instance.finishIt.gameObject.layer != 1)
    {
      PrefabManager.instance.finishIt.gameObject.layer = 1;
    }
  }
  
  /// <summary>
  /// Each cycle it waits balanceRepeatRate seconds, then adds up the health of units other than
  /// crocodiles and of enemies other than the truck, medic and boss, counting only those right of
  /// the camera's right border − 10. If unit health is greater than enemy health × hpFactor, one
  /// extra enemy is added. For example, 500 against 600 × 0.8 = 480 spawns one.
  /// </summary>
  public IEnumerator BalanceSpawnCheck ()
  {
    int balanceRepeatRate = 1;
    float dmgRatio = 1.4f;
    Transform enemy = null;
    int enemyType = 0;
    float hpFactor = 0.8f;
    
    balanceJustSpawned = false;
    
    if(level == 0)
    {
      hpFactor = 0.6f;
    }
    
    while (spawnFinished == false)
    {
	    yield return new WaitForSeconds(balanceRepeatRate);
	    
      // Stops when the level has finished, or in a normal level once every counted enemy is
      // killed.
      if(gameState == gameStates.finished || (level > 0 && enemiesKilled == enemiesAmount))
      {
        break;
      }

      float unitHP = 0f;
      float enemyHP = 0f;
  
  	  if(objectListTable.ContainsKey((int)objectKinds.unit))
      {
  		  foreach (KeyValuePair <int, List <Transform>> objectListTypes in objectListTable[(int)objectKinds.unit])
        {
  		    for(int j = 0; j < objectListTypes.Value.Count; j++)
            {
            if(npcControllerTable.ContainsKey(objectListTypes.Value[j]))
            {
              balanceNpcController = npcControllerTable[objectListTypes.Value[j]];

                if(balanceNpcController.objectType != objectTypes.crocodile)
                {
                  if(balanceNpcController.thisTransform.position.x > CameraController.instance.rightBorder - 10)
                  {
                    unitHP += balanceNpcController.health;
                  }
                }
              }
            }
          }
  		  
  		  if(unitHP > 0)
  		  {
    		  if(objectListTable.ContainsKey((int)objectKinds.enemy))
          {
    			  foreach (KeyValuePair <int, List <Transform>> objectListTypes in objectListTable[(int)objectKinds.enemy])
            {
  			      for(int j = 0; j < objectListTypes.Value.Count; j++)
                {
                  if(npcControllerTable.ContainsKey(objectListTypes.Value[j]))
                  {
                    balanceNpcController = npcControllerTable[objectListTypes.Value[j]];
                    
                    if(balanceNpcController.objectType != objectTypes.jackBigTruck && balanceNpcController.objectType != objectTypes.jackMedic && balanceNpcController.objectType != objectTypes.jackBoss)
                    {
                      if(balanceNpcController.thisTransform.position.x > CameraController.instance.rightBorder - 10)
                      {
                        enemyHP += balanceNpcController.health;
                      }
                    }
                  }
                }
              }
            }
          
    		  if(unitHP > enemyHP * hpFactor)
    		  {
            if(level == 0 || level > 7)
            {
              // The pick alternates between two types. Range(1, 100) returns 1–99, so 49 of 99
              // rolls pick 35 unless the last pick was 35; any other roll picks 34, and a 35 is
              // always followed by a 34.
              if(enemyType != 35 && UnityEngine.Random.Range(1, 100) > 50)
              {
                enemyType = 35;
              }
              else
              {
                enemyType = 34;
              }
      		  }
      		  else
      		  {
              if(enemyType != 7 && UnityEngine.Random.Range(1, 100) > 50)
              {
                enemyType = 7;
              }
              else
              {
                enemyType = 0;
              }
            }
            
            enemy = AddObject((int)objectKinds.enemy, enemyType);
            
            if(enemy != null)
            {
              if(npcControllerTable.ContainsKey(enemy))
              {
                // Damage is multiplied by the current ratio: ×1.4 for the first consecutive spawn,
                // ×1.5 for the next, with the ratio rising by 0.1 while it is below 1.8.
                npcControllerTable[enemy].damage = npcControllerTable[enemy].damage * dmgRatio;
              }
            }
            
  	        // The extra enemy counts toward enemiesAmount, so level completion waits for it too.
  	        enemiesAmount ++;
		        balanceSpawnAmount ++;
            BalanceJustSpawnedTimer ();
    		    
    		    // Consecutive spawns slow down (waits of 1, 2, then 3 s). Any cycle without a
    		    // spawn sets the wait back to 1 s and the ratio back to 1.4.
    		    if(balanceRepeatRate < 3)
            {
              balanceRepeatRate++;
            }
            
            if(dmgRatio < 1.8f)
            {
              dmgRatio += 0.1f;
            }
            
            Loader.DebugLog("Adding one enemy, unitHP: " + unitHP + " / enemyHP: " + enemyHP + ", enemiesAmount: " + enemiesAmount + ", enemieskilled: " + enemiesKilled);
    			}
    			else
    			{
    			  balanceRepeatRate = 1;
    			  dmgRatio = 1.4f;
    			}
    		}
    		else
    		{
    			  balanceRepeatRate = 1;
    			  dmgRatio = 1.4f;
    		}
      }
  		else
  		{
			  balanceRepeatRate = 1;
			  dmgRatio = 1.4f;
  		}
    }
  }
  
  /// <summary>
  /// The first balance spawn sets the flag and schedules BalanceSpawnedFalse for 10 s later. Spawns
  /// made while the flag is already set do not extend that time.
  /// </summary>
  private void BalanceJustSpawnedTimer()
  {
    if(balanceJustSpawned == false)
    {
      balanceJustSpawned = true;
      
      if(IsInvoking("BalanceSpawnedFalse") == true)
      {
        CancelInvoke("BalanceSpawnedFalse");
      }
      
      Invoke("BalanceSpawnedFalse", 10);
    }
  }
  
  public void BalanceSpawnedFalse ()
  {
    balanceJustSpawned = false;
  }
  
  /// <summary>
  /// Does nothing if the level is already running. It starts balance spawns for endless mode, level
  /// 5 and levels above 6, wakes a base-mode truck and starts spawning. BalanceSpawnCheck is
  /// started by its name as a string so that SpawnEnemies can stop it with the same string.
  /// </summary>
  internal void RunLevel ()
  {
    if(gameState != gameStates.running)
    {
    	gameState = gameStates.running;
    	
      if(level == 0 || level > 6 || level == 5)
      {
    	  StartCoroutine("BalanceSpawnCheck");
      }
    	
    	if(bigTruck != null && bigTruck.baseMode)
    	{
    	  bigTruck.enemyController.BigTruckSleepEnd ();
    	}
    	
      SpawnEnemiesInit();
    }
  }
  
  /// <summary>
  /// In endless mode, sets how long waits stay at their listed values: 120 s when the average
  /// upgrade level is below 3, then 90, 60 or 30, and 0 from 6 up or once level 56 has been passed.
  /// For example, an average of 3 gives 90. SetAverageUpgradeLevel must run first for these values
  /// to mean anything.
  /// </summary>
  internal void SpawnEnemiesInit()
  {
    if(level == 0)
    {
      Loader.DebugLog("averageUpgradeLevel: " + averageUpgradeLevel);
      
      if(maxLevelReached > 56)
      {
        endlessStartDecreaseTime = 0;
      }
      else if(averageUpgradeLevel < 3)
      {
        endlessStartDecreaseTime = 120;
      }
      else if(averageUpgradeLevel < 4)
      {
        endlessStartDecreaseTime = 90;
      }
      else if(averageUpgradeLevel < 5)
      {
        endlessStartDecreaseTime = 60;
      }
      else if(averageUpgradeLevel < 6)
      {
        endlessStartDecreaseTime = 30;
      }
      else
      {
        endlessStartDecreaseTime = 0;
      }
    }
    
    StartCoroutine(SpawnEnemies());
  }
  
	/// <summary>
	/// Fires the rows of currentSpawnList in order, waiting each row's time, clamped to 2–12 s,
	/// before spawning its enemy or showing its banner.
	/// </summary>
	internal IEnumerator SpawnEnemies ()
	{
    float waitTime = 4f;
    int treePercent = 100;
    int spawnAmount = currentSpawnList.Length / 2;
    
    for (int i = 0; i < spawnAmount; i++)
    {
      if(level == 0)
      {
        if(levelTime > endlessStartDecreaseTime)  
        {
          // Past the start delay, endless waits shrink by 0.002 × levelTime. For example, a 5 s
          // row at levelTime 300 waits 4.4 s.
          waitTime = currentSpawnList[i, 0] - (levelTime * 0.002f);
          Loader.DebugLog("waitTime: " + waitTime);
        }
        else
        {
          waitTime = currentSpawnList[i, 0];
        }
      }
      else
      {
        waitTime = currentSpawnList[i, 0];
      
        // From row 6 on: with all trees standing, waits shrink by 0.3, 0.6 or 1 s depending on
        // which third of the list the row falls in. With 20 rows, row 8 is in the middle band,
        // since 8 < 12, so it shrinks by 0.6.
        if(i > 5)
        {
          treePercent = GetTreePercent();
          
          if(treePercent == 100)
          {
            if(i < spawnAmount * 0.3f)
            {
              waitTime -= 0.3f;
              levelTotalTime -= 0.3f;
            }
            else if(i < spawnAmount * 0.6f)
            {
              waitTime -= 0.6f;
              levelTotalTime -= 0.6f;
            }
            else
            {
              waitTime -= 1f;
              levelTotalTime -= 1f;
            }
          }
          else if(waitTime < 6 && balanceJustSpawned == false)
          {
            if(treePercent < 30)
            {
              waitTime += 1f;
              levelTotalTime += 1f;
            }
            else if(treePercent < 60)
            {
              waitTime += 0.6f;
              levelTotalTime += 0.6f;
            }
            else if(treePercent < 80)
            {
              waitTime += 0.3f;
              levelTotalTime += 0.3f;
            }
          }
        }
      }
      
      yield return new WaitForSeconds( Mathf.Clamp( waitTime, 2f, 12f ));
      
      // As soon as the level is not running, the coroutine ends and none of the remaining rows
      // fire.
      if(gameState == gameStates.running)
      {
        // −1 shows a normal wave banner. −2 shows the final-wave banner in normal levels, but only
        // a normal banner in endless mode.
        if(currentSpawnList[i, 1] == -1 || (currentSpawnList[i, 1] == -2 && level == 0))
        {
          WaveMessage (false);
        }
        else if(currentSpawnList[i, 1] == -2 && level != 0)
        {
          WaveMessage (true);
        }
        else
        {
          AddObject((int)objectKinds.enemy, currentSpawnList[i, 1]);
        }
      }
      else
      {
        yield break;
      }
    }
    
    // Endless mode picks the next wave and starts a new SpawnEnemies, so the waves chain without
    // end. Normal levels mark spawning finished and stop balance spawns. Above level 1 they then
    // start completion checking and send the truck off once every enemy is counted killed.
    if(level == 0)
    {
      EndlessContinue();
    }
    else
    {
      spawnFinished = true;
      StopCoroutine("BalanceSpawnCheck");
      
      if(level > 1)
      {
        StartCoroutine(LevelCompleteCheck());
        
        while(gameState == gameStates.running && enemiesKilled < enemiesAmount)
        {
          yield return new WaitForSeconds(0.1f);
        }
        
        if(gameState == gameStates.running)
        {
          bigTruck.StartCoroutine(bigTruck.enemyController.BigTruckMove());
        }
      }
    }
    yield break;
	}
	
	/// <summary>
	/// Returns the trees in levelTreeList other than the home tree as a percentage of the planned
	/// trees. For example, with 4 planned and a list count of 3, the result is round(200 / 4) = 50.
	/// If either count is zero, it returns 0.
	/// </summary>
	private int GetTreePercent()
	{
    if(levelTreeList.Count > 0 && DataManager.levelTreePos[level].Length > 0)
    {
      return Mathf.RoundToInt((levelTreeList.Count - 1) * 100f / DataManager.levelTreePos[level].Length);
    }
    else
    {
      return 0;
    }
  }
	
	/// <summary>
	/// Marks fighting as ongoing and restarts the idle count, which keeps LevelCompleteCheck doing
	/// its field scans.
	/// </summary>
	internal void FightCheck()
	{
		fightGoingOnTimer = 0;
		fightGoingOn = true;
	}
	
  /// <summary>
  /// Once a second until the level finishes or is won: while fighting is on, the timer counts up,
  /// and once it passes 10 fighting is turned off. Without any FightCheck call, that happens after
  /// about 11 s.
  /// </summary>
  private IEnumerator FightCheckRoutine()
  {
  while (gameState != gameStates.finished && victory == false)
	  {
	  	if(fightGoingOn && fightGoingOnTimer > 10)
	  	{
	  	  fightGoingOn = false;
	  		fightGoingOnTimer = 0;
	  	}
	  	else
	  	{
		  	fightGoingOnTimer += 1;
	  	}
	  	yield return new WaitForSeconds(1);
	  	}
  }
	
	
	/// <summary>
	/// Once a second until the level finishes or is won. If fighting has stopped, every enemy is
	/// counted killed. Otherwise it removes enemies outside the field and, when no enemy of any
	/// type is left active, counts them all killed and turns fighting off.
	/// </summary>
	private IEnumerator LevelCompleteCheck ()
	{
	  if(level > 0)
	  {
    	levelCompleteTimer = 0;
    	StartCoroutine(FightCheckRoutine());
    	
      while (gameState != gameStates.finished && victory == false) 
      {
	      if(fightGoingOn == false)
	      {
  	  	  enemiesKilled = enemiesAmount;
	      }
	      else
	      {
  	  		bool complete = true;
  	  		foreach (KeyValuePair <int, List <Transform>> objectListTypes in objectListTable[(int)objectKinds.enemy])
 		      {
		        foreach (Transform enemy in objectListTypes.Value)
		        {
  	          if(npcControllerTable.ContainsKey(enemy))
  	          {
        	      // The field spans collider x from 0 to levelWidth + 8 and y from −2 to 10.
        	      // Enemies inside it are skipped by the continue, and enemies outside it are
        	      // queued for removal.
        	      if(npcControllerTable[enemy].thisCollider.bounds.min.x > levelWidth + 8f || npcControllerTable[enemy].thisCollider.bounds.max.x < 0)
        	      {
        	      }
        	      else if(npcControllerTable[enemy].thisCollider.bounds.min.y > 10f || npcControllerTable[enemy].thisCollider.bounds.max.y < -2f)
        	      {
        	      }
        	      else
        	      {
        	        continue;
        	      }
        	      
      	        if(!enemyTransformsRemove.Contains(enemy))
      	        {
      	          enemyTransformsRemove.Add(enemy);
      	        }
  	          }
  	        }
  	        
  	        // The count is taken before this pass's removals, so a level whose last enemies were
  	        // outside the field completes on the next pass.
  	        if(objectListTypes.Value.Count > 0)
  	        {
  	  	      complete = false;
  	  	      break;
  	        }
  	      }
  	    
          if(enemyTransformsRemove != null && enemyTransformsRemove.Count > 0)
          {
  	        foreach (Transform enemy in enemyTransformsRemove)
    	      {
  	          if(npcControllerTable.ContainsKey(enemy))
  	          {
  	            npcControllerTable[enemy].Remove();
  	          }
    	      }
  	        enemyTransformsRemove.Clear();
          }
          
          if(complete && gameState != gameStates.finished)
          {
            enemiesKilled = enemiesAmount;
            fightGoingOn = false;
          }
        }
          
  	    yield return new WaitForSeconds(1f);
  	    
  	    levelCompleteTimer++;
      }
    }
  }
  
  /// <summary>
  /// Chooses the next endless wave. The range stays 1–6 until levelTime reaches both 120 and 7 ×
  /// endlessStartDecreaseTime; with a delay of 30, that means 210. After that the harder endless
  /// lists with up to 12 waves are used.
  /// </summary>
  private void EndlessContinue()
  {
    int endlessLevelMax = 6;
    
    if(levelTime >= 120 && levelTime >= endlessStartDecreaseTime * 7)
    {
      endlessLevelMax = 12;
    }
    
    // The integer bound is excluded, so the pick is 1 to max − 1. A repeat of the last wave moves
    // up by one, so the result can reach max but never matches the previous wave.
    endlessRandomLevel = UnityEngine.Random.Range(1, endlessLevelMax);
    
    if(endlessRandomLevel == endlessOldLevel)
    {
      if(endlessRandomLevel < endlessLevelMax)
      {
        endlessRandomLevel = Mathf.Clamp(endlessRandomLevel + 1, 1, endlessLevelMax);
      }
      else
      {
        endlessRandomLevel = Mathf.Clamp(endlessRandomLevel - 1, 1, endlessLevelMax);
      }
    }
    
    Loader.DebugLog("Endless Wave: " + endlessRandomLevel);
    
    if(endlessLevelMax == 12)
    {
      currentSpawnList = LevelData.GetEndlessSpawnList(endlessRandomLevel);
    }
    else
    {
      currentSpawnList = LevelData.GetEndlessSpawnListStart(endlessRandomLevel);
    }
    
    endlessOldLevel = endlessRandomLevel;
    endlessLevelCount ++;
    StartCoroutine(SpawnEnemies());
  }
  
  /// <summary>
  /// Waits for the loading screen, sets the main menu as the scene to load after the movie, and
  /// loads the intro movie scene.
  /// </summary>
  internal IEnumerator PlayIntroMovie ()
  {
    yield return GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleLoadingScreen());
    
    Loader.nextScene = "MainMenu";
    Application.LoadLevel("MovieIntro");
  }
  
  /// <summary>
  /// Waits for the loading screen, restores the camera's culling mask, marks the game finished,
  /// saves whatever the current scene owns, then loads the Loader scene 0.1 s later with
  /// Loader.nextScene set to the target.
  /// </summary>
  internal IEnumerator LoadScene (string scene)
  {
    yield return GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleLoadingScreen());
    
    CameraController.instance.thisCamera.cullingMask = CameraController.instance.defaultCulling;
  	// Setting finished ends the balance, fight and completion loops and stops SpawnEnemies at its
  	// next row.
  	gameState = gameStates.finished;
    
    DataManager.fromMainMenu = false;
    
    if(gameScene == gameScenes.mainMenu)
    {
      DataManager.fromMainMenu = true;
      
      bool firstTime = false;
      // A chosen save slot whose active flag is 0 counts as a first start. That path loads data,
      // sets level to 1 and plays the intro, with the map menu to follow, instead of going to the
      // requested scene.
      if(DataManager.saveSlot > 0)
      {
        Dictionary<string, List<int>> saveSlotTable = DataManager.instance.GetSaveTable(DataManager.saveSlot);
        if(saveSlotTable["active"][0] == 0)
        {
          firstTime = true;
        }
      }
      
      DataManager.instance.SaveData();
      
      ScoreManager.instance.UpdateScore();
      
      
      TrackManager.Track(trackEventNames.pageExit, 0);
      
      yield return new WaitForSeconds(0.1f);
      
      if(firstTime)
      {
        DataManager.instance.GetLoadedData();
        level = 1;
        Loader.nextScene = "MapMenu";
        TrackManager.Track(trackEventNames.newUser);
        Application.LoadLevel("MovieIntro");
        yield break;
      }
    }
    else if(gameScene == gameScenes.selectMenu || gameScene == gameScenes.level)
    {
    	if (backgroundRenderer != null)
    	{
        // Clears the theme texture that SetLevelTheme put on the shared background material.
        backgroundRenderer.sharedMaterial.mainTexture = null;
      }
      
      DataManager.instance.SaveSettings();
      
      if(gameScene == gameScenes.level)
      {
        DataManager.instance.SavePlayerProgress();
        
        TrackManager.Track(trackEventNames.levelExit);
        TrackManager.Track(trackEventNames.pageExit, 3);
      }
      else
      {
        TrackManager.Track(trackEventNames.pageExit, 2);
      }
    }
    else if(gameScene == gameScenes.luckyDraw)
    {
      DataManager.instance.SavePlayerProgress();
      TrackManager.Track(trackEventNames.pageExit, 10);
    }
    else if(gameScene == gameScenes.mapMenu)
    {
      DataManager.oldMapPos = PrefabManager.instance.map.position;
      TrackManager.Track(trackEventNames.pageExit, 1);
    }
    
    Loader.nextScene = scene;
    Invoke("LoadLevel", 0.1f);
  }
  
  public void LoadLevel()
  {
    Application.LoadLevel("Loader");
  }

  /// <summary>
  /// Sets the layer on a Transform and its children, recursively. A child already on the target
  /// layer is skipped together with its whole subtree, so its descendants keep their own layers. A
  /// null Transform does nothing.
  /// </summary>
  internal static void SetLayer(Transform trans, int layer)
  {
    if(trans != null)
    {
      if(trans.gameObject.layer != layer)
      {
        trans.gameObject.layer = layer;
      }
      
	    foreach(Transform childTransform in trans)
	    {
        if(childTransform.gameObject.layer != layer)
        {
	        	SetLayer(childTransform, layer);
	    	}
	    }
    }
  }
  
  /// <summary>
  /// Clears the last-used flags. Then, for each chosen power-up, it takes one from the inventory
  /// (never below 0), adds its icon once, sets its flag and marks its last-used slot: 52 → slot 0,
  /// 53 → slot 1, 54 → slot 2, 67 → slot 3. It saves after each power-up.
  /// </summary>
  internal void SetPowerUps ()
  {
    for(int i = 0; i < DataManager.lastUsedPowerUps.Length; i++)
    {
      DataManager.lastUsedPowerUps[i] = 0;
    }
    
    int index = -1;
    foreach (int powerUpType in selectedPowerUps)
    {
      index = IndexOfInt(DataManager.inventoryList, powerUpType);
      
      if(index >= 0 && DataManager.inventoryData.Length > index && DataManager.inventoryData[index] != null)
      {
        DataManager.inventoryData[index]["amount"] = Mathf.Clamp(DataManager.inventoryData[index]["amount"] - 1, 0, DataManager.inventoryData[index]["amount"]);
      }
      
      if(PrefabManager.instance.iconTable.ContainsKey(powerUpType) && PrefabManager.instance.iconTable[powerUpType] != null && !GuiManager.instance.powerUpIcons.Contains(PrefabManager.instance.iconTable[powerUpType]))
      {
        GuiManager.instance.powerUpIcons.Add(PrefabManager.instance.iconTable[powerUpType]);
      }
      
      switch(powerUpType)
      {
        case 52:
          powerBurger = true;
          DataManager.lastUsedPowerUps[0] = 1;
        break;
        case 53:
          powerTime = true;
          DataManager.lastUsedPowerUps[1] = 1;
        break;
        case 54:
          powerPepper = true;
        DataManager.lastUsedPowerUps[2] = 1;
        break;
        case 67:
          DataManager.lastUsedPowerUps[3] = 1;
          powerTeleport = true;
        break;
      }
      
      DataManager.instance.SaveData();
    }
  }
  
  /// <summary>
  /// Applies the flags set by SetPowerUps. Time, pepper and burger run their effects, and teleport
  /// is handed to the player.
  /// </summary>
  internal void PowerUpsActivate ()
  {
    if(powerTime)
    {
      PowerTime();
    }
    if(powerPepper)
    {
      PowerPepper ();
    }
    if(powerBurger)
    {
      BurgerEffect();
    }
    if(powerTeleport)
    {
      PlayerController.instance.teleportPower = true;
    }
  }
  
  /// <summary>
  /// Clears all four power-up flags and the chosen list.
  /// </summary>
  internal void PowerUpsReset ()
  {
    powerTime = false;
    powerPepper = false;
    powerBurger = false;
    powerTeleport = false;
    selectedPowerUps.Clear();
  }
  
  /// <summary>
  /// Passes half of each selected button's refreshTime, rounded up, to ChangeTimer. For example, a
  /// refreshTime of 7 passes 4.
  /// </summary>
  internal void PowerTime ()
  {
    foreach (KeyValuePair <int, ButtonController> pair in GuiManager.instance.selectedUnitButtonTable)
    {
      pair.Value.ChangeTimer(Mathf.CeilToInt(pair.Value.refreshTime * 0.5f));
    }

    foreach (KeyValuePair <int, ButtonController> pair in GuiManager.instance.selectedActionButtonTable)
    {
      pair.Value.ChangeTimer(Mathf.CeilToInt(pair.Value.refreshTime * 0.5f));
    }
  }
  
  /// <summary>
  /// Calls Collect(true) on every registered banana pickup, whether it is idle or active.
  /// </summary>
  private void PowerMagnet ()
  {
    foreach (KeyValuePair <Transform, CollectController> pair in collectControllerTable)
    {
      if(pair.Value.objectType == objectTypes.banana)
      {
        pair.Value.Collect (true);
      }
    }
  }
  
  /// <summary>
  /// Sets drop entry 4 to a base and current chance of 80, so that drop succeeds on 80 of 100 rolls
  /// until DropChance adjusts it.
  /// </summary>
  internal void BurgerEffect ()
  {
    DataManager.dropDataList[4] = new int[] {80, 80};
  }
  
  /// <summary>
  /// For each unit instance held in the pool table, adds 0.3 to speed, takes 0.3 off attack and
  /// heal speed (not below 0.1) and adds 0.15 to the walk and attack animation speeds. For example,
  /// an attackSpeed of 1.2 becomes 0.9, and 0.3 becomes 0.1.
  /// </summary>
  internal void PowerPepper ()
  {
    NpcController tempController = null;
    
    float buff = 0.3f;

    if(objectListTable.ContainsKey((int)objectKinds.unit))
    {
  	  foreach (KeyValuePair <int, List <Transform>> objectListTypes in objectPoolTable[(int)objectKinds.unit])
      {
	      for(int j = 0; j < objectListTypes.Value.Count; j++)
        {
          if(npcControllerTable.ContainsKey(objectListTypes.Value[j]))
          {
            tempController = npcControllerTable[objectListTypes.Value[j]];
            
            if(tempController != null)
            {
			        tempController.speed += buff;
              tempController.attackSpeed = Mathf.Clamp(tempController.attackSpeed - buff, 0.1f, 100f);
              tempController.healSpeed = Mathf.Clamp(tempController.healSpeed - buff, 0.1f, 100f);
              
              tempController.animationWalkSpeed += buff * 0.5f;
              tempController.thisAnimation["walk"].speed = tempController.animationWalkSpeed;

              if(tempController.thisAnimation["attack1"] != null)
              {
                tempController.thisAnimation["attack1"].speed += buff * 0.5f;
              }
              if(tempController.thisAnimation["attack2"] != null)
              {
                tempController.thisAnimation["attack2"].speed += buff * 0.5f;
              }
            }
          }
        }
      }
    }
  }
  
  /// <summary>
  /// Always plays the sick sound. The first call starts MushroomDotDamage on every active enemy
  /// except the truck, each after a random 0–1 s delay. A call while the effect is active only
  /// restarts its 10 s timer.
  /// </summary>
  internal void MushroomEffect ()
  {
	  AudioManager.instance.PlayCollection(audioTypes.mushroomSick, new Vector3(PlayerController.instance.thisTransform.position.x + 6, 1f, 0), true);
	  
	  if(!mushroomEffect)
	  {
	  	mushroomEffect = true;
	  	
  	  if(objectListTable.ContainsKey((int)objectKinds.enemy))
      {
  	    foreach (KeyValuePair <int, List <Transform>> objectListTypes in objectListTable[(int)objectKinds.enemy])
        {
          for(int j = 0; j < objectListTypes.Value.Count; j++)
          {
            if(npcControllerTable.ContainsKey(objectListTypes.Value[j]) && npcControllerTable[objectListTypes.Value[j]].objectType != objectTypes.jackBigTruck)
            {
              npcControllerTable[objectListTypes.Value[j]].Invoke("MushroomDotDamage", UnityEngine.Random.value);
            }
          }
        }
      }
	  }
	  else
	  {
	    CancelInvoke("MushroomEffectEnd");
	  }
	  
	  Invoke ("MushroomEffectEnd", 10);
  }
  
  public void MushroomEffectEnd()
  {
	  mushroomEffect = false;
  }
  
  /// <summary>
  /// Heals every active unit by 5000 through HealDamage.
  /// </summary>
  internal void MelonEffect()
  {
    AudioManager.instance.PlayCollection(audioTypes.melonMend);
    
    if(objectListTable.ContainsKey((int)objectKinds.unit))
    {
      foreach (KeyValuePair <int, List <Transform>> objectListTypes in objectListTable[(int)objectKinds.unit])
      {
        for(int j = 0; j < objectListTypes.Value.Count; j++)
        {
          if(npcControllerTable.ContainsKey(objectListTypes.Value[j]))
          {
            npcControllerTable[objectListTypes.Value[j]].HealDamage(5000, 0);
          }
        }
      }
    }
  }
  
	/// <summary>
	/// Returns the first index holding value, or −1 if there is none. Callers must handle −1 before
	/// using the result as an index.
	/// </summary>
	internal static int IndexOfInt(int[] arr, int value)
	{
	  for(int i = 0; i < arr.Length; i++)
	  {
	    if(arr[i] == value)
	    {
	      return i;
	    }
	  }
    return -1;
	}
	
	/// <summary>
	/// Adds 25% of amount per level above 1 and rounds up. For example, level 3 with 10 gives 15,
	/// and level 2 with 7 gives 8.75, which becomes 9. The level parameter hides the static level
	/// field inside this method.
	/// </summary>
	internal static int CalculateUnitDamage(int level, int amount)
	{
	  if(level > 1)
	  {
	    return Mathf.CeilToInt(amount + (amount * ((level - 1) * 0.25f)));
	  }
	  else
	  {
	    return amount;
	  }
	}
	
	/// <summary>
	/// Adds 10% of amount per level above 1 and rounds up. For example, level 4 with 50 gives 65.
	/// Level 1 or below returns amount unchanged.
	/// </summary>
	internal static int CalculateUnitHp(int level, int amount)
	{
	  if(level > 1)
	  {
	    return Mathf.CeilToInt(amount + (amount * ((level - 1) * 0.1f)));
	  }
	  else
	  {
	    return amount;
	  }
	}
	
	internal void LoadAll()
	{
	  doLoad();
	}
  
  /// <summary>
  /// Returns an empty string for null or empty input; otherwise it upper-cases only the first
  /// character, so "abc" becomes "Abc".
  /// </summary>
  internal static string UppercaseFirst (string s)
  {
      if (string.IsNullOrEmpty(s))
      {
          return string.Empty;
      }
      char[] a = s.ToCharArray();
      a[0] = char.ToUpper(a[0]);
      return new string(a);
  }
  
  /// <summary>
  /// Same as UppercaseFirst but lower-cases the first character, so "Abc" becomes "abc".
  /// </summary>
  public static string LowercaseFirst (string s)
  {
      if (string.IsNullOrEmpty(s))
      {
          return string.Empty;
      }
      char[] a = s.ToCharArray();
      a[0] = char.ToLower(a[0]);
      return new string(a);
  }
   
  
  /// <summary>
  /// Quadratic Bézier point at time t. At t = 0.5 it is 0.25 × start + 0.5 × control + 0.25 × end.
  /// The ref parameters are only read.
  /// </summary>
  internal static Vector2 BezierCurve (ref Vector2 start, ref Vector2 control, ref Vector2 end, ref float time)
  {
    return (1 - time) * (1 - time) * start + 2 * time * (1 - time) * control + time * time * end;
  }
  
  /// <summary>
  /// Vector3 version that CustomUpdate uses for bullets, with the same formula.
  /// </summary>
  internal static Vector3 BezierCurve (ref Vector3 start, ref Vector3 control, ref Vector3 end, ref float time)
  {
    return (1 - time) * (1 - time) * start + 2 * time * (1 - time) * control + time * time * end; 
  }
  
  internal int doLoad()
  {
    return 87492;
  }
  
  /// <summary>
  /// Gives each attack colour its shared unit material. Green and truck share the green material,
  /// and any other value gets red.
  /// </summary>
  internal static Material GetAttackColors (attackColors attackColor)
  {
    switch (attackColor)
    {
      case attackColors.red:
        return PrefabManager.instance.unitMaterialRed;
      case attackColors.blue:
        return PrefabManager.instance.unitMaterialBlue;
      case attackColors.green:
      case attackColors.truck:
        return PrefabManager.instance.unitMaterialGreen;
      case attackColors.orange:
        return PrefabManager.instance.unitMaterialOrange;
      default:
        return PrefabManager.instance.unitMaterialRed;
    }
  }

  
  /// <summary>
  /// Shows the left notice tooltip while its timer is above zero, its renderer is not visible, and
  /// neither the left trunk nor the left fight tooltip is on layer 25. Each call while it can show
  /// lowers the timer by one; otherwise the timer is zeroed and the tooltip is hidden on layer 1.
  /// </summary>
  public void TooltipNotifLeft()
  {
    if(gameState == gameStates.running)
    {
      if(tooltipNotifLeftTimer > 0 && !tooltipNotifLeftRenderer.isVisible && PrefabManager.instance.tooltipTrunkLeft.gameObject.layer != 25 && PrefabManager.instance.tooltipFightLeft.gameObject.layer != 25)
      {
        if(PrefabManager.instance.tooltipNotifLeft.gameObject.layer != 25)
        {
          SetLayer(PrefabManager.instance.tooltipNotifLeft, 25);
        }
        
        if(tooltipNotifLeftTimer > 0)
        {
          tooltipNotifLeftTimer --;
        }
      }
      else
      {
        tooltipNotifLeftTimer = 0;
        
        if(PrefabManager.instance.tooltipNotifLeft.gameObject.layer != 1)
        {
          SetLayer(PrefabManager.instance.tooltipNotifLeft, 1);
        }
      }
    }
  }
  
  /// <summary>
  /// Mirrors TooltipNotifLeft for the right side. Here the notice tooltip gives way to the right
  /// trunk and fight tooltips.
  /// </summary>
  public void TooltipNotifRight()
  {
    if(gameState == gameStates.running)
    {
      if(tooltipNotifRightTimer > 0 && !tooltipNotifRightRenderer.isVisible && PrefabManager.instance.tooltipTrunkRight.gameObject.layer != 25 && PrefabManager.instance.tooltipFightRight.gameObject.layer != 25)
      {
        if(PrefabManager.instance.tooltipNotifRight.gameObject.layer != 25)
        {
          SetLayer(PrefabManager.instance.tooltipNotifRight, 25);
        }
        
        if(tooltipNotifRightTimer > 0)
        {
          tooltipNotifRightTimer --;
        }
      }
      else
      {
        tooltipNotifRightTimer = 0;
        
        if(PrefabManager.instance.tooltipNotifRight.gameObject.layer != 1)
        {
          SetLayer(PrefabManager.instance.tooltipNotifRight, 1);
        }
      }
    }
  }
  
  /// <summary>
  /// Trunk tooltips take precedence: when shown, the left trunk tooltip first hides the left notice
  /// and fight tooltips, then counts down its timer as the others do.
  /// </summary>
  public void TooltipTrunkLeft()
  {
    if(gameState == gameStates.running)
    {
      if(tooltipTrunkLeftTimer > 0 && !tooltipTrunkLeftRenderer.isVisible)
      {
        if(PrefabManager.instance.tooltipTrunkLeft.gameObject.layer != 25)
        {
          if(PrefabManager.instance.tooltipNotifLeft.gameObject.layer == 25)
          {
            SetLayer(PrefabManager.instance.tooltipNotifLeft, 1);
          }
          
          if(PrefabManager.instance.tooltipFightLeft.gameObject.layer == 25)
          {
            SetLayer(PrefabManager.instance.tooltipFightLeft, 1);
          }
          
          SetLayer(PrefabManager.instance.tooltipTrunkLeft, 25);
        }
        
        if(tooltipTrunkLeftTimer > 0)
        {
          tooltipTrunkLeftTimer --;
        }
      }
      else
      {
        tooltipTrunkLeftTimer = 0;
        
        if(PrefabManager.instance.tooltipTrunkLeft.gameObject.layer != 1)
        {
          SetLayer(PrefabManager.instance.tooltipTrunkLeft, 1);
        }
      }
    }
  }
  
  /// <summary>
  /// Mirrors TooltipTrunkLeft for the right side.
  /// </summary>
  public void TooltipTrunkRight()
  {
    if(gameState == gameStates.running)
    {
      if(tooltipTrunkRightTimer > 0 && !tooltipTrunkRightRenderer.isVisible)
      {
        if(PrefabManager.instance.tooltipTrunkRight.gameObject.layer != 25)
        {
          if(PrefabManager.instance.tooltipNotifRight.gameObject.layer == 25)
          {
            SetLayer(PrefabManager.instance.tooltipNotifRight, 1);
          }
          
          if(PrefabManager.instance.tooltipFightRight.gameObject.layer == 25)
          {
            SetLayer(PrefabManager.instance.tooltipFightRight, 1);
          }
          
          SetLayer(PrefabManager.instance.tooltipTrunkRight, 25);
        }
        
        if(tooltipTrunkRightTimer > 0)
        {
          tooltipTrunkRightTimer --;
        }
      }
      else
      {
        tooltipTrunkRightTimer = 0;
        
        if(PrefabManager.instance.tooltipTrunkRight.gameObject.layer != 1)
        {
          SetLayer(PrefabManager.instance.tooltipTrunkRight, 1);
        }
      }
    }
  }
  
  /// <summary>
  /// The left fight tooltip hides the left notice tooltip but shows only while the left trunk
  /// tooltip is not on layer 25. So the order of precedence is trunk, then fight, then notice.
  /// </summary>
  public void TooltipFightLeft()
  {
    if(gameState == gameStates.running)
    {
      if(tooltipFightLeftTimer > 0 && !tooltipFightLeftRenderer.isVisible)
      {
        if(PrefabManager.instance.tooltipNotifLeft.gameObject.layer == 25)
        {
          SetLayer(PrefabManager.instance.tooltipNotifLeft, 1);
        }
        
        if(PrefabManager.instance.tooltipTrunkLeft.gameObject.layer != 25 && PrefabManager.instance.tooltipFightLeft.gameObject.layer != 25)
        {
          SetLayer(PrefabManager.instance.tooltipFightLeft, 25);
        }
        
        if(tooltipFightLeftTimer > 0)
        {
          tooltipFightLeftTimer --;
        }
      }
      else
      {
        tooltipFightLeftTimer = 0;
        
        if(PrefabManager.instance.tooltipFightLeft.gameObject.layer != 1)
        {
          SetLayer(PrefabManager.instance.tooltipFightLeft, 1);
        }
      }
    }
  }
  
  /// <summary>
  /// Mirrors TooltipFightLeft for the right side.
  /// </summary>
  public void TooltipFightRight()
  {
    if(gameState == gameStates.running)
    {
      if(tooltipFightRightTimer > 0 && !tooltipFightRightRenderer.isVisible)
      {
        if(PrefabManager.instance.tooltipNotifRight.gameObject.layer == 25)
        {
          SetLayer(PrefabManager.instance.tooltipNotifRight, 1);
        }
        
        if(PrefabManager.instance.tooltipTrunkRight.gameObject.layer != 25 && PrefabManager.instance.tooltipFightRight.gameObject.layer != 25)
        {
          SetLayer(PrefabManager.instance.tooltipFightRight, 25);
        }
        
        if(tooltipFightRightTimer > 0)
        {
          tooltipFightRightTimer --;
        }
      }
      else
      {
        tooltipFightRightTimer = 0;
        
        if(PrefabManager.instance.tooltipFightRight.gameObject.layer != 1)
        {
          SetLayer(PrefabManager.instance.tooltipFightRight, 1);
        }
      }
    }
  }
  
  /// <summary>
  /// Opens the URL stored in DataManager. Concatenating with "" turns a null URL into an empty
  /// string, and any exception is logged rather than passed on.
  /// </summary>
  internal void Facebook()
  {
    try
    {
      Application.OpenURL("" + DataManager.facebookUrl);
    }
    catch (System.Exception ex)
    {
      Loader.DebugLog ("Exception: " + ex.Message);
    }
  }
  
  /// <summary>
  /// Same as Facebook, using the other stored URL.
  /// </summary>
  internal void Twitter()
  {
    try
    {
      Application.OpenURL ("" + DataManager.twitterUrl);
    }
    catch (System.Exception ex)
    {
      Loader.DebugLog ("Exception: " + ex.Message);
    }
  }
  
  internal static void GoToWebPage (string url)
  {
    Application.OpenURL("" + url);
  }
  
  /// <summary>
  /// Plays every clip once and then stops, with culling forced to AlwaysAnimate so the calls take
  /// effect even while the object sits off camera at y −50. The original culling type is restored
  /// afterwards. A null Animation does nothing.
  /// </summary>
  internal static void PreSampleAnimation(Animation anim)
  {
    if(anim != null)
    {
      AnimationCullingType animationCulling = anim.cullingType;
      anim.cullingType = AnimationCullingType.AlwaysAnimate;
      
      foreach (AnimationState state in anim)
      {
          anim.Play(state.name);
      }
      
      anim.Stop();
      anim.cullingType = animationCulling;
    }
  }
  
  /// <summary>
  /// Whole seconds since 1970-01-01 UTC, cut down to an int.
  /// </summary>
  internal static int getTime()
	{
		return (int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;
	}
  
  /// <summary>
  /// Linear search that returns true on the first match.
  /// </summary>
  internal static bool IntArrayContains(int[] arrayStack, int intNeedle)
  {
    for(int i = 0; i < arrayStack.Length; i++)
    {
      if(arrayStack[i] == intNeedle)
      {
        return true;
      }
    }
    return false;
  }
  
  internal static string GetMethodName(Action method)
  {
    return method.Method.Name;
  }
  
  /// <summary>
  /// Returns the index of the first string that starts with match, or −1 if none does. StartsWith
  /// without a comparison argument uses the current culture.
  /// </summary>
  internal static int FindStartsWith(List<string> itemList, string match)
  {
    for(int i = 0; i < itemList.Count; i++)
    {
      if(itemList[i].StartsWith(match))
      {
        return i;
      }
    }
    return -1;
  }
}
