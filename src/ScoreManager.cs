/*
 * Routes a game's leaderboard, achievement and sharing requests to whichever social service the
 * device uses, and keeps the login state for each service. A single instance survives scene loads
 * and picks Amazon GameCircle when DataManager.kindle is set, or Google Play Games otherwise. The
 * public entry points check that choice and the service's own login flag before calling Unity's
 * Social API, and the auth callbacks reopen any leaderboard or achievement screen that was asked
 * for before login. Facebook runs as a separate chain of init, login, friends and permission
 * calls; their callbacks set flags that the login-window coroutine polls. End-of-game scores are
 * also posted as Open Graph actions when the facebook setting is on.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Facebook;
using GooglePlayGames;
using Facebook.MiniJSON;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;
/// <summary>
/// 处理所有支持登录、成就分享和记录的平台间的登录
/// </summary>
public class ScoreManager : MonoBehaviour {

	// new instance of this game object. Should not have more than one of these objects in a scene, and they can be accessed via this instance
	internal static ScoreManager instance;
	private List<string> completedAchievements = new List<string>(); //!<已完成成就名称的列表

	#region Generic VarDeclaration

	#region ScoreManager Vars

	#endregion

	#region Wallet Vars

	#endregion

	#endregion
	#region SocialManager

	// texts used by the friend selector
	private string FriendSelectorTitle = "Help me defend the forest!";
	/// <summary>
	/// Used with FriendSelectorData and the title above as the text of the request FacebookShare
	/// sends. FacebookInviteFriends reuses the title but supplies its own message.
	/// </summary>
	private string FriendSelectorMessage = "Team up fierce animals and help me battle vicious lumberjacks!";
	private string FriendSelectorFilters = string.Empty;
	private string FriendSelectorData = "{}";
	private string FriendSelectorExcludeIds = string.Empty;
	private string FriendSelectorMax = string.Empty;
	internal bool loggedIn;//google登录后是否设置的标识
	internal bool gotAchievements;//google登录后是否获取成就后设置的标识
	/// <summary>
	/// Set by FacebookShare and FacebookBrag when the user is not logged in. FacebookAfterLogin
	/// runs it once after a successful login and then clears it, so only the most recent pending
	/// action survives.
	/// </summary>
	internal Procedure facebookLoginProcedure;//登录facebook后执行的过程
	private bool gotFacebookSession;
	/// <summary>
	/// Set from the /me/permissions reply when publish_actions is granted. It gates the Open Graph
	/// unlock post and decides whether FacebookSettingsToggle switches the facebook setting on.
	/// </summary>
	private bool facebookPublishPermission;
	/// <summary>
	/// Copied from facebookPublishPermission in FacebookPermissionCallback; gates the score and
	/// lucky-draw posts.
	/// </summary>
	private bool facebookActionPermission;
	/// <summary>
	/// True once user_friends is reported as granted. FacebookLoginWindow keeps waiting until this
	/// is set, so a login without it ends in the window's timeout.
	/// </summary>
	internal bool facebookFriendsPermission;
	private bool canUseTweetSheet;
	private bool dBFacebookPress;
	private bool dBFacebookAskPermission;
	private bool dBTwitterPress;
	private bool twitterInit;
	private bool mainMenuTwitterPress;
	/// <summary>
	/// openLeaderboardUI and openAchievementUI record a request to open a platform screen made
	/// while the user was signed out. The OnAuth callbacks open the leaderboard first if both are
	/// set, then clear both flags.
	/// </summary>
	private bool openLeaderboardUI;
	private bool openAchievementUI;
	/// <summary>
	/// Set by LoginCallback on every unsuccessful path and cleared at the start of each init or
	/// login attempt. While set, the login window's wait loop ends and shows the error text.
	/// </summary>
	private bool FBLoginError;
	/// <summary>
	/// One-shot request that FacebookLoginWindowCheck consumes; it is reset there whether or not
	/// the window opens.
	/// </summary>
	internal bool showFacebookLoginWindow;
	/// <summary>
	/// Blocks a second FB.Init while one is pending; OnInitComplete clears it.
	/// </summary>
	private bool FBInitializing;
	/// <summary>
	/// Blocks overlapping FB.Login calls; LoginCallback clears it whatever the outcome.
	/// </summary>
	internal bool FBloggingIn;
	/// <summary>
	/// Cleared when init or login starts. Set at the end of FacebookParseFriendsData, even when
	/// parsing failed, so it marks the end of the login chain rather than success.
	/// </summary>
	internal bool facebookFullInitComplete;
	/// <summary>
	/// When true and the facebookGift setting is still 0, FacebookLoginWindow shows the reward and
	/// calls FBGiveLoginReward, which clears this flag.
	/// </summary>
	internal bool FBLoginReward;
	// if we have retrieved a list of friends from facebook
	internal bool facebookNewFriendsData = false;
	// if we are fetching new facebook friends data
	internal bool facebookRetrievingFriends = false;
	// the list of facebook friends
	internal List<Dictionary<string,string>> facebookFriends = new List<Dictionary<string,string>>();
	
	/// <summary>
	/// Maps achievement type numbers to the query fragment FacebookPostAchievement appends to its
	/// achievement link. Type 33 and all types above 38 have no entry, so they take the generic
	/// branch there, which builds the fragment from the category and type names plus the escaped
	/// title and text.
	/// </summary>
	private Dictionary<int,string> facebookAchievementList = new Dictionary<int,string>()
	{
		{1,"kind=unit&type=ape"},
		{2,"kind=unit&type=gorilla"},
		{3,"kind=unit&type=tiger"},
		{4,"kind=unit&type=crocodile"},
		{5,"kind=unit&type=cobra"},
		{6,"kind=unit&type=panda"},
		{7,"kind=unit&type=kangaroo"},
		{8,"kind=unit&type=deer"},
		{9,"kind=unit&type=lion"},
		{10,"kind=unit&type=rhino"},
		{11,"kind=action&type=instantBanana"},
		{12,"kind=action&type=coconuts"},
		{13,"kind=action&type=playerBig"},
		{14,"kind=action&type=bambooSticks"},
		{15,"kind=action&type=beeHive"},
		{16,"kind=action&type=beaver"},
		{17,"kind=action&type=fish"},
		{18,"kind=jack&type=jack100"},
		{19,"kind=jack&type=jack500"},
		{20,"kind=jack&type=jack1000"},
		{21,"kind=jack&type=jack2000"},
		{22,"kind=jack&type=jack3000"},
		{23,"kind=acorn&type=acorn100"},
		{24,"kind=acorn&type=acorn500"},
		{25,"kind=acorn&type=acorn1000"},
		{26,"kind=acorn&type=acorn2000"},
		{27,"kind=acorn&type=acorn3000"},
		{28,"kind=tree&type=tree10"},
		{29,"kind=tree&type=tree50"},
		{30,"kind=tree&type=tree100"},
		{31,"kind=tree&type=tree200"},
		{32,"kind=tree&type=tree300"},
		{34,"kind=time&type=time5"},
		{35,"kind=time&type=time10"},
		{36,"kind=time&type=time20"},
		{37,"kind=time&type=time30"},
		{38,"kind=time&type=time60"},
		};

	// can support multiple SNS
	private	bool useGameCenter; //是否支持游戏中心
	/// <summary>
	/// Set in OwnAwake, with useAmazon taking the opposite value. Every dispatcher checks these
	/// flags before it checks the login state of the chosen service.
	/// </summary>
	private	bool useGoogle;     //是否支持Google play
	private bool gameCenterInit;  //是否游戏中心已经初始化
	private bool gameCenterLoggedIn; //在游戏中心中是否已经登录
	private bool gameCenterGotA;    //是否已经跟新unlocked ac
	private UnityEngine.SocialPlatforms.IAchievement[] gameCenterAList;
	private Dictionary<int,string> gameCenterAchievementList = new Dictionary<int, string>();
	
	private bool useAmazon = false; //是否支持Amazon
	private bool amazonInit = false; //是否Amazon已经初始化
	private bool amazonLoggedIn = false; //是否已经登录
	private bool amazonGotA = false; //是否已经成就
	/// <summary>
	/// Last list returned by Social.LoadAchievements. AmazonANotCompleted scans it to skip an
	/// achievement already marked completed. amazonGotA marks it as current and is cleared after
	/// each successful unlock.
	/// </summary>
	private	UnityEngine.SocialPlatforms.IAchievement[] amazonAList; //使用的Achievement列表
	/// <summary>
	/// Achievement type numbers mapped to GameCircle achievement ids. AmazonAddAchievement ignores
	/// any type missing here, such as 33.
	/// </summary>
	private Dictionary<int,string> amazonAchievementList = new Dictionary<int, string>()
	{
		{1,"ape"},
		{2,"gorilla"},
		{3,"tiger"},
		{4,"crocodile"},
		{5,"cobra"},
		{6,"panda"},
		{7,"kangaroo"},
		{8,"deer"},
		{9,"lion"},
		{10,"rhino"},
		{11,"instantBanana"},
		{12,"coconuts"},
		{13,"playerBig"},
		{14,"bambooSticks"},
		{15,"beeHive"},
		{16,"beaver"},
		{17,"fish"},
		{18,"jack100"},
		{19,"jack500"},
		{20,"jack1000"},
		{21,"jack2000"},
		{22,"jack3000"},
		{23,"leaf100"},
		{24,"leaf500"},
		{25,"leaf1000"},
		{26,"leaf2000"},
		{27,"leaf3000"},
		{28,"tree10"},
		{29,"tree50"},
		{30,"tree100"},
		{31,"tree200"},
		{32,"tree300"},
		{34,"time5"},
		{35,"time10"},
		{36,"time20"},
		{37,"time30"},
		{38,"time60"},
	};

	/// <summary>
	/// googleInit is set once PlayGamesPlatform has been activated. googleLoggedIn becomes true
	/// only after GoogleOnAuth reports success, and score and achievement calls require it in
	/// addition to Social.localUser.authenticated.
	/// </summary>
	private bool googleInit; //是否已经初始化
	private bool googleLoggedIn; //是否已经登录
	private bool googleGotA;   //是否已经获取成就
	/**
	 * 在google play中，这是为每个类型的成就定义的排行榜ID
     */
	private string googleLeaderboardLeafs = "CgkIy_jLn6QTEAIQAg";  //leaf排行榜标识
	/// <summary>
	/// Board ids passed to Social.ReportScore when Google is the active service. The endless board
	/// receives the stored endless score as is, while the others receive counts of leaves, trees or
	/// kills.
	/// </summary>
	private string googleLeaderboardTrees = "CgkIy_jLn6QTEAIQBA";  //树木排行榜标识
	private string googleLeaderboardJacks = "CgkIy_jLn6QTEAIQAw";  //jack排行榜标识
	private string googleLeaderboardEndless = "CgkIy_jLn6QTEAIQBQ";  //无限排行榜标识
	private UnityEngine.SocialPlatforms.IAchievement[] googleAList;
	/// <summary>
	/// Keyed by the same achievement type numbers as the other tables, but starting at 0.
	/// GoogleAddAchievement reports 100 percent progress for the id found here and ignores any type
	/// outside 0 to 68.
	/// </summary>
	private Dictionary<int, string> googleAchievementList = new Dictionary<int, string>()
	{
		{0, "CgkIy_jLn6QTEAIQLQ"},
		{1, "CgkIy_jLn6QTEAIQAQ"},
		{2, "CgkIy_jLn6QTEAIQBg"},
		{3, "CgkIy_jLn6QTEAIQCA"},
		{4, "CgkIy_jLn6QTEAIQDQ"},
		{5, "CgkIy_jLn6QTEAIQEA"},
		{6, "CgkIy_jLn6QTEAIQFg"},
		{7, "CgkIy_jLn6QTEAIQGA"},
		{8, "CgkIy_jLn6QTEAIQHA"},
		{9, "CgkIy_jLn6QTEAIQHw"},
		{10, "CgkIy_jLn6QTEAIQIA"},
		{11, "CgkIy_jLn6QTEAIQDA"},
		{12, "CgkIy_jLn6QTEAIQBw"},
		{13, "CgkIy_jLn6QTEAIQEg"},
		{14, "CgkIy_jLn6QTEAIQFA"},
		{15, "CgkIy_jLn6QTEAIQGg"},
		{16, "CgkIy_jLn6QTEAIQHg"},
		{17, "CgkIy_jLn6QTEAIQIQ"},
		{18, "CgkIy_jLn6QTEAIQCw"},
		{19, "CgkIy_jLn6QTEAIQDw"},
		{20, "CgkIy_jLn6QTEAIQFQ"},
		{21, "CgkIy_jLn6QTEAIQGw"},
		{22, "CgkIy_jLn6QTEAIQIw"},
		{23, "CgkIy_jLn6QTEAIQCg"},
		{24, "CgkIy_jLn6QTEAIQEQ"},
		{25, "CgkIy_jLn6QTEAIQFw"},
		{26, "CgkIy_jLn6QTEAIQHQ"},
		{27, "CgkIy_jLn6QTEAIQJA"},
		{28, "CgkIy_jLn6QTEAIQCQ"},
		{29, "CgkIy_jLn6QTEAIQDg"},
		{30, "CgkIy_jLn6QTEAIQEw"},
		{31, "CgkIy_jLn6QTEAIQGQ"},
		{32, "CgkIy_jLn6QTEAIQIg"},
		{33, "CgkIy_jLn6QTEAIQLg"},
		{34, "CgkIy_jLn6QTEAIQJg"},
		{35, "CgkIy_jLn6QTEAIQJw"},
		{36, "CgkIy_jLn6QTEAIQKA"},
		{37, "CgkIy_jLn6QTEAIQKQ"},
		{38, "CgkIy_jLn6QTEAIQKg"},
		{39, "CgkIy_jLn6QTEAIQJQ"},
		{40, "CgkIy_jLn6QTEAIQLw"},
		{41, "CgkIy_jLn6QTEAIQMA"},
		{42, "CgkIy_jLn6QTEAIQMQ"},
		{43, "CgkIy_jLn6QTEAIQMg"},
		{44, "CgkIy_jLn6QTEAIQMw"},
		{45, "CgkIy_jLn6QTEAIQNA"},
		{46, "CgkIy_jLn6QTEAIQNQ"},
		{47, "CgkIy_jLn6QTEAIQNg"},
		{48, "CgkIy_jLn6QTEAIQNw"},
		{49, "CgkIy_jLn6QTEAIQOA"},
		{50, "CgkIy_jLn6QTEAIQOQ"},
		{51, "CgkIy_jLn6QTEAIQOg"},
		{52, "CgkIy_jLn6QTEAIQOw"},
		{53, "CgkIy_jLn6QTEAIQPA"},
		{54, "CgkIy_jLn6QTEAIQPQ"},
		{55, "CgkIy_jLn6QTEAIQPg"},
		{56, "CgkIy_jLn6QTEAIQPw"},
		{57, "CgkIy_jLn6QTEAIQQA"},
		{58, "CgkIy_jLn6QTEAIQQQ"},
		{59, "CgkIy_jLn6QTEAIQQg"},
		{60, "CgkIy_jLn6QTEAIQQw"},
		{61, "CgkIy_jLn6QTEAIQRA"},
		{62, "CgkIy_jLn6QTEAIQRQ"},
		{63, "CgkIy_jLn6QTEAIQRg"},
		{64, "CgkIy_jLn6QTEAIQRw"},
		{65, "CgkIy_jLn6QTEAIQSA"},
		{66, "CgkIy_jLn6QTEAIQSQ"},
		{67, "CgkIy_jLn6QTEAIQSg"},
		{68, "CgkIy_jLn6QTEAIQSw"},
	};
		
	void Awake () {
		OwnAwake();
	}

	//给单例instance赋值，保证这是一个单例类
	void OwnAwake() {
		// The first instance claims the singleton and is kept across scene loads. Any later copy,
		// for example one placed in a scene that loads afterwards, destroys its own game object,
		// so only one set of service flags exists.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad(transform.gameObject);
			
			// The service is chosen once, here: with the kindle flag the Amazon path is used,
			// otherwise the Google path. The dispatchers below also re-test the flag.
			if (DataManager.kindle) {
				
				useAmazon = true;
				useGoogle = false;
				
			} else {
				
				useAmazon = false;
				useGoogle = true;
			}
		} else {
			
			Destroy(gameObject);
		}
	}
	
	#region Generic Calls //用户想要打开的统计信息按钮或者成就按钮

	/// <summary>
	/// Services are tried in order: Google, then Amazon, then Game Center, and only the first
	/// enabled one is used. Each display method starts a login first if needed, and the auth
	/// callback opens the board afterwards.
	/// </summary>
	internal void OpenScore() { //打开统计信息

		if (useGoogle && !DataManager.kindle) {
			
			GoogleDisplayLeaderboard();
			
		} else if (useAmazon) {
			
			AmazonDisplayLeaderboard();
			
		} else if (useGameCenter) {
			
			GameCenterDisplayLeaderboard();
			
		}
	}

	/// <summary>
	/// Same dispatch order as OpenScore. A signed-out user is logged in first, and the achievement
	/// screen opens from the auth callback.
	/// </summary>
	internal void OpenAchievement() { //打开成就
		
		if (useGoogle && !DataManager.kindle) {
			
			GoogleOpenAchievement();
			
		} else if (useAmazon) {
			
			AmazonOpenAchievement();
		
		} else if (useGameCenter) {
			
			GameCenterOpenAchievement();
	
		}
	}
	
	// this is used when we have them click on the leaderboard buttons in the main menu, opens the leaderboard that's available to whatever service this is
	internal void DisplayLeaderboard() { //展示统计信息
		
		// Same routing as OpenScore, used by the main menu leaderboard buttons.
		if (useGoogle && !DataManager.kindle) {
			
			GoogleDisplayLeaderboard();
			
		} else if (useAmazon) {
			
			AmazonDisplayLeaderboard();
			
		} else if (useGameCenter) {
			
			GameCenterDisplayLeaderboard();
			
		}
	}
	
	//根据用户的成就情况给平台设置解锁情况
	internal void AddAchievement(int type, bool update = false) { //给成就加入显示
		
		// An achievement is reported only while Unity's local user and this class's own login flag
		// both show the user as signed in. Requests made while signed out are dropped, not queued.
		if (useGoogle && !DataManager.kindle) {
			
			if (Social.localUser != null && Social.localUser.authenticated && googleLoggedIn) {
				
				GoogleAddAchievement(type);
				
			}
			
			
		} else if (useAmazon) {
			
			if (Social.localUser != null && Social.localUser.authenticated && amazonLoggedIn) {
				
				AmazonAddAchievement(type);
				// AmazonReloadAchievement loads only while amazonGotA is false. AmazonOnUnlockAC
				// sets that flag after a successful unlock, and that callback arrives
				// asynchronously.
				AmazonReloadAchievement();
				
			} // submit achievement from list
			
		} else if (useGameCenter) {
			
		}
	}
	
	internal void VictoryPostScore() {
		
		// Both values are read from the active save slot, while the kill count is DataManager's
		// running total. Each ReportScore call is asynchronous and its result goes to an empty
		// callback, so a failed submit is not retried.
		int leafSavedAmount = DataManager.instance.GetLeafSavedAmount(DataManager.saveSlot);
		int treeSavedAmount = DataManager.instance.TreeSavedAmount(DataManager.saveSlot);
		
		if (useGoogle && !DataManager.kindle) {  //发布Google play统计信息
			
			if (Social.localUser != null && Social.localUser.authenticated && googleLoggedIn) {
				
				Social.ReportScore(leafSavedAmount, googleLeaderboardLeafs, GoogleOnSubmitScore);
				Social.ReportScore(treeSavedAmount, googleLeaderboardTrees, GoogleOnSubmitScore);
				Social.ReportScore(DataManager.enemiesKilled, googleLeaderboardJacks, GoogleOnSubmitScore);
			}
			
		} else if (useAmazon) {
			
			if (Social.localUser != null && Social.localUser.authenticated && amazonLoggedIn) {
				
				Social.ReportScore(leafSavedAmount, "leaf", AmazonOnSubmitScore);
				Social.ReportScore(treeSavedAmount, "tree", AmazonOnSubmitScore);
				Social.ReportScore(DataManager.enemiesKilled, "jack", AmazonOnSubmitScore);
			} // submit score
			
		} else if (useGameCenter) {
			
		}

		// Facebook posting depends only on the stored facebook setting, not on the platform login
		// above. FacebookPostScore then also requires English, an initialized SDK, a login and
		// action permission.
		if (DataManager.settings["facebook"] == 1) {

			// The arguments are type, trees, acorns, jacks and time; the leaf amount fills the
			// acorn slot, and a victory sends time 0.
			FacebookPostScore("victory", treeSavedAmount, leafSavedAmount, DataManager.enemiesKilled, 0);
		}
	}
	
	internal void DefeatPostScore() {
		
		int leafSavedAmount = DataManager.instance.GetLeafSavedAmount(DataManager.saveSlot);
		
		if (useGoogle && !DataManager.kindle) {
			
			if (Social.localUser != null && Social.localUser.authenticated && googleLoggedIn) {
				
				Social.ReportScore(leafSavedAmount, googleLeaderboardLeafs, GoogleOnSubmitScore);
				Social.ReportScore(DataManager.enemiesKilled, googleLeaderboardJacks, GoogleOnSubmitScore);
			}
			
		} else if (useAmazon) {
			
			if (Social.localUser != null && Social.localUser.authenticated && amazonLoggedIn) {
				
				Social.ReportScore(leafSavedAmount, "leaf", AmazonOnSubmitScore);
				Social.ReportScore(DataManager.enemiesKilled, "jack", AmazonOnSubmitScore);
			} // submit score
			
		} else if (useGameCenter) {
			
		}
		
		if (DataManager.settings["facebook"] == 1) {
			
			// A defeat sends 0 trees and 0 time, so the Open Graph score carries only leaves and
			// kills.
			FacebookPostScore("defeat", 0, leafSavedAmount, DataManager.enemiesKilled, 0);
		}
	}
	
	internal void EndlessPostScore() {
		
		int leafSavedAmount = DataManager.instance.GetLeafSavedAmount(DataManager.saveSlot);
		
		if (useGoogle && !DataManager.kindle) {
			
			if (Social.localUser != null && Social.localUser.authenticated && googleLoggedIn) {
				
				// Google's endless board gets the stored value unchanged. Amazon's time board and
				// the Facebook post get it divided by 60, rounded for Amazon and floored for
				// Facebook; a stored 150 becomes 2 in both.
				Social.ReportScore(DataManager.endlessTimeScore, googleLeaderboardEndless, GoogleOnSubmitScore);
				Social.ReportScore(leafSavedAmount, googleLeaderboardLeafs, GoogleOnSubmitScore);
				Social.ReportScore(DataManager.enemiesKilled, googleLeaderboardJacks, GoogleOnSubmitScore);
			}
			
		} else if (useAmazon) {
			
			if (Social.localUser != null && Social.localUser.authenticated && amazonLoggedIn) {
				
				Social.ReportScore(Mathf.RoundToInt(DataManager.endlessTimeScore / 60), "time", AmazonOnSubmitScore);
				Social.ReportScore(leafSavedAmount, "leaf", AmazonOnSubmitScore);
				Social.ReportScore(DataManager.enemiesKilled, "jack", AmazonOnSubmitScore);
			} // submit score
			
		} else if (useGameCenter) {
			
		}
		
		if (DataManager.settings["facebook"] == 1) {
			
			FacebookPostScore("endless", 0, leafSavedAmount, DataManager.enemiesKilled, Mathf.FloorToInt(DataManager.endlessTimeScore/60));
		}
	}
	
	#endregion

	/// <summary>
	/// Resubmits values from all three save slots. Each early return fires when the chosen service
	/// is not signed in or the kindle flag does not match it. OwnAwake enables exactly one of
	/// useGoogle and useAmazon, so at most one of the two checks applies.
	/// </summary>
	internal void UpdateScore() { //Google play或Amazon统计信息的更新
		
		if (useGoogle) {
			if (Social.localUser == null || !Social.localUser.authenticated || !googleLoggedIn || DataManager.kindle) {
				return;
			}
		}
		
		if (useAmazon) {
			if (Social.localUser == null || !Social.localUser.authenticated || !amazonLoggedIn || !DataManager.kindle) {
				return;
			}
		}
		
		int value = 0;
		
		// Slots are numbered 1 to 3. A slot with zero leaves, or zero trees in the next loop,
		// submits nothing to that board.
		for (int i = 1; i < 4; i++) {
			
			value = DataManager.instance.GetLeafSavedAmount(i);
			
			if (value > 0) {
				
				if (useGoogle) {
					
					Social.ReportScore(value, googleLeaderboardLeafs, GoogleOnSubmitScore);
					
				} else if (useAmazon) {
					
					Social.ReportScore(value, "leaf", AmazonOnSubmitScore);
				}
			}
		}
		
		for (int i = 1; i < 4; i++) {
			
			value = DataManager.instance.TreeSavedAmount(i);
			
			if (value > 0) {
				
				if (useGoogle) {
					
					Social.ReportScore(value, googleLeaderboardTrees, GoogleOnSubmitScore);
					
				} else if (useAmazon) {
					
					Social.ReportScore(value, "tree", AmazonOnSubmitScore);
				}
			}
		}
		
		// Kill and endless values are read from the saved slot dictionaries. A slot is used only
		// when the first value of its active entry is 1. Each slot must hold the active,
		// enemiesKilled and endlessScore keys, because the Dictionary indexer throws
		// KeyNotFoundException for a missing key.
		Dictionary<string,List<int>> slot = null;
		
		for (int i = 1 ; i < 4 ; i ++) {
			
			switch(i) {
			case 1:
				slot = DataManager.instance.variablesForSaving.saveSlot1;
				break;
			case 2:
				slot = DataManager.instance.variablesForSaving.saveSlot2;
				break;
			case 3:
				slot = DataManager.instance.variablesForSaving.saveSlot3;
				break;
			}
			
			if (slot != null && slot["active"][0] == 1) {
			
				//enemiesKilled
				if (slot["enemiesKilled"] != null && slot["enemiesKilled"][0] > 0) {
					
					value = slot["enemiesKilled"][0];
					
					if (useGoogle) {
					
						Social.ReportScore(value, googleLeaderboardJacks, GoogleOnSubmitScore);
						
					} else if (useAmazon) {
					
						Social.ReportScore(value, "jack", AmazonOnSubmitScore);
						
					}
				}
				
				// endless time score
				if (slot["endlessScore"] != null && slot["endlessScore"][0] >= 60) {
				
					// Scores below 60 were skipped above, so Amazon always receives at least 1.
					// The division is on ints, so 150 becomes 2 before RoundToInt.
					value = slot["endlessScore"][0];
					
					if (useGoogle) {
					
						Social.ReportScore(value, googleLeaderboardEndless, GoogleOnSubmitScore);
						
					}  else if (useAmazon) {

						Social.ReportScore(Mathf.RoundToInt(value / 60), "time", AmazonOnSubmitScore);
						
					}
				}			
			}
		}
	}
	
	#region Amazon Controls//游戏和Amazon游戏服务的联系

	internal void AmazonInit() { //连接初始化
		
		if (!amazonInit) {
			
			if (DataManager.kindle) {
			
				// Pointing Social.Active at GameCircle makes every later Social.localUser,
				// ReportScore and LoadAchievements call in this class go to Amazon. amazonInit is
				// set before AmazonLogin runs, which keeps these two methods from calling each
				// other in a loop.
				Social.Active = GameCircleSocial.Instance;
				
				amazonInit = true;
				AmazonLogin();
				
			}
		} 
	}
	
	private void AmazonLogin() { //进行登录
		
		if (amazonInit) {
			
			// Authentication starts only for a user who is not yet signed in. The result arrives
			// in AmazonOnAuth.
			if (Social.localUser != null && !Social.localUser.authenticated && DataManager.kindle) {
				
				Social.localUser.Authenticate(AmazonOnAuth);
			}
		} else {
			
			AmazonInit();
		}
	}
		
	// config the buttons
	internal void AmazonMainMenuButton() {
		
		if (DataManager.kindle) {
			
			// The connect button shows while the amazon setting is 0, and the regular button
			// replaces it once AmazonOnAuth stores 1. Without the kindle flag both are hidden.
			if(DataManager.settings["amazon"] == 0) {
				
				if (PrefabManager.instance.amazonConnectButton != null) {
					
					PrefabManager.instance.amazonConnectButton.gameObject.SetActive(true);
				}
				
				if(PrefabManager.instance.amazonButton != null) {
					
					PrefabManager.instance.amazonButton.gameObject.SetActive(false);
				}
				
				// With no horizontal camera offset, the feedback button takes the Amazon button's
				// x and moves 1.29 units down from its current y. Otherwise it keeps its y and
				// sits 2.2 units to the right of the connect button.
				if (GuiManager.instance.cameraHOffset == 0) {
				
					// make room for button
					PrefabManager.instance.mailFeedbackButton.localPosition = new Vector2(PrefabManager.instance.amazonButton.localPosition.x, PrefabManager.instance.mailFeedbackButton.localPosition.y -1.29f);
					
				} else {
					
					PrefabManager.instance.mailFeedbackButton.localPosition = new Vector2(PrefabManager.instance.amazonConnectButton.localPosition.x + 2.2f, PrefabManager.instance.mailFeedbackButton.localPosition.y);	
				}
				
			} else {
				
				if (PrefabManager.instance.amazonButton != null) {
					
					PrefabManager.instance.amazonButton.gameObject.SetActive(true);
				}
				
				if (PrefabManager.instance.amazonConnectButton != null) {
					
					PrefabManager.instance.amazonConnectButton.gameObject.SetActive(false);
				}
			}
			
		} else {
			
			if (PrefabManager.instance.amazonConnectButton != null) {
				
				PrefabManager.instance.amazonConnectButton.gameObject.SetActive(false);
			}
			
			if(PrefabManager.instance.amazonButton != null) {
			
				PrefabManager.instance.amazonButton.gameObject.SetActive(false);
				
			}
		}
	}
	
	// before displaying leaderboard check for authentication. If not, set the bool and try again
	internal void AmazonDisplayLeaderboard() {
		
		// When the user is signed out, the request is kept in openLeaderboardUI and AmazonOnAuth
		// opens the board after a successful login. A failed login leaves the flag set until the
		// next display call.
		if (Social.localUser != null && Social.localUser.authenticated) {
			
			openLeaderboardUI = false;
			Social.ShowLeaderboardUI();
			
		} else {
			
			openLeaderboardUI = true;
			AmazonLogin();
		}
	}
	
	// before displaying achievement check for authentication. If not, set the bool and try again
	internal void AmazonOpenAchievement() {
		
		// Same pending-request pattern as AmazonDisplayLeaderboard, using openAchievementUI.
		if (Social.localUser != null && Social.localUser.authenticated) {
			
			openAchievementUI = false;
			Social.ShowAchievementsUI();
			
		} else {
			
			openAchievementUI = true;
			AmazonLogin();
		}
	}
	
	//判断某个成就是否已经达成过
	private bool AmazonANotCompleted (string aId) {
		
		// Returns false only when the cached list holds this id marked completed. With no cached
		// list or no signed-in user it returns true, so the caller reports the achievement anyway.
		if (amazonAList != null && Social.localUser != null && Social.localUser.authenticated) {
		
			foreach (UnityEngine.SocialPlatforms.IAchievement a in amazonAList) { // for each achievement in the list
				
				if(a.id == aId && a.completed) { // if it matches
					
					return false; // not not completed
				}	
			} // complete loop
		}
		
		return true;
	}
	
	//重新加载achievement，如果称号的状态发生变化
	private void AmazonReloadAchievement() {
		
		if (!amazonGotA && Social.localUser != null && Social.localUser.authenticated) {
		
			Social.LoadAchievements(AmazonOnLoadAC);
		}
	}
	
	internal void AmazonAddAchievement(int type) {
		
		//上报尚未达成的Amazon成就
		if(amazonAchievementList.ContainsKey(type) && AmazonANotCompleted(amazonAchievementList[type])) {

			// Progress 100 unlocks the achievement in one call; AmazonOnUnlockAC then marks the
			// cached list stale.
			Social.ReportProgress(amazonAchievementList[type], 100.0f, AmazonOnUnlockAC);
		}
	}
	
	public void AmazonOnAuth(bool result) {//Amazon上的登录认证
		// Only the first successful result is acted on: once amazonLoggedIn is true, later
		// callbacks return at once. A false result leaves the flag false, so a later attempt can
		// still succeed.
		if (!amazonLoggedIn){
			amazonLoggedIn = result;
			if (result) {
				// deal with logged in
				
				// save Settings
				if (DataManager.settings["amazon"] != 1) {
					// The setting is written and saved only when it changes. Storing 1 makes
					// AmazonMainMenuButton show the signed-in button on later runs.
					DataManager.settings["amazon"] = 1;
					DataManager.instance.SaveSettings();
				}
				
				// retrieve achievements if we haven't yet
				if(!amazonGotA) {
					Social.LoadAchievements(AmazonOnLoadAC);
				}
				
				// activate main menu buttons if we are in the main menu
				if (GameManager.instance.gameScene == gameScenes.mainMenu) {
					
					AmazonMainMenuButton();
					
				}
				
				// A pending leaderboard request takes priority over a pending achievement request.
				// Both flags are cleared afterwards, so at most one screen opens per login.
				if (openLeaderboardUI) {
					
					AmazonDisplayLeaderboard();
					
				} else if (openAchievementUI) {
					
					AmazonOpenAchievement();
				}
				
				openAchievementUI = false;
				openLeaderboardUI = false;
				
			}
		}
	}
	
	public void AmazonOnSubmitScore(bool result) {

	}
	
	public void AmazonOnLoadAC (UnityEngine.SocialPlatforms.IAchievement[] achievements) {
		
		// A null array keeps the previous cache and leaves amazonGotA unchanged.
		if (achievements != null)
		{
			amazonAList = achievements;
			amazonGotA = true;
		}
	}
	
	public void AmazonOnSubmitAC (bool result) {
		
	}
	
	public void AmazonOnUnlockAC (bool result) { // after unlocking an AC, mark the achievements as outdated
		
		// A successful unlock marks the cache stale, so the next reload fetches fresh completion
		// states.
		if (result) {
			
			amazonGotA = false;
		}
	}
	
	#endregion // Amazon Controls

	#region Google Controls

	internal void GoogleInit() {
		
		if (!googleInit) {

			if (!DataManager.kindle) {

				// PlayGamesPlatform.Activate makes Play Games the Social.Active implementation, so
				// the shared Social calls in this class reach Google. googleInit is set before
				// GoogleLogin, which would otherwise call back into GoogleInit.
				PlayGamesPlatform.Activate();
				
				googleInit = true;

				GoogleLogin ();

            }
		}
	}
	
	// do the login stuff
	public void GoogleLogin() {
		
		if (googleInit) {
			// Authentication starts only for a user who is not yet signed in and only without the
			// kindle flag. GoogleOnAuth receives the result.
			if (Social.localUser != null && !Social.localUser.authenticated && !DataManager.kindle) {
				Social.localUser.Authenticate(GoogleOnAuth);
			}
		} else {
			GoogleInit();
		}
	}
	
	internal void GoogleMainMenuButton() {
		
		if (!DataManager.kindle) {
			
			// Setting 0 shows the connect button and hides the Play Games button. Setting 1,
			// stored by GoogleOnAuth, does the opposite and places the feedback button 1.3 units
			// to the right of the Play Games button.
			if(DataManager.settings["googlePlay"] == 0) {
				
				if (PrefabManager.instance.googlePlayConnectButton != null) {
					
					PrefabManager.instance.googlePlayConnectButton.gameObject.SetActive(true);
				}
				
				if(PrefabManager.instance.googlePlayButton != null) {
					
					PrefabManager.instance.googlePlayButton.gameObject.SetActive(false);
				}
				
				if (PrefabManager.instance.mailFeedbackButton != null) {
					
					// With no camera offset, the feedback button takes the Play Games button's x
					// and moves 1.29 units down. Otherwise it keeps its height and sits 2.2 units
					// to the right of the connect button.
					if (GuiManager.instance.cameraHOffset == 0) {
					
						PrefabManager.instance.mailFeedbackButton.localPosition = new Vector2(PrefabManager.instance.googlePlayButton.localPosition.x, PrefabManager.instance.mailFeedbackButton.localPosition.y - 1.29f);
						
					} else {
						
						PrefabManager.instance.mailFeedbackButton.localPosition = new Vector2(PrefabManager.instance.googlePlayConnectButton.localPosition.x + 2.2f, PrefabManager.instance.mailFeedbackButton.localPosition.y);
						
					}
				}
				
			} else {
				
				if (PrefabManager.instance.googlePlayButton != null) {
					
					PrefabManager.instance.googlePlayButton.gameObject.SetActive(true);
				}
				
				if (PrefabManager.instance.googlePlayConnectButton != null) {
					
					PrefabManager.instance.googlePlayConnectButton.gameObject.SetActive(false);
				}
				
				if (PrefabManager.instance.mailFeedbackButton != null) {
					
					PrefabManager.instance.mailFeedbackButton.localPosition = new Vector2(PrefabManager.instance.googlePlayButton.localPosition.x + 1.3f, PrefabManager.instance.mailFeedbackButton.localPosition.y);
				}
			}
			
		} else {
			
			if (PrefabManager.instance.googlePlayConnectButton != null) {
				
				PrefabManager.instance.googlePlayConnectButton.gameObject.SetActive(false);
			}
			
			if(PrefabManager.instance.googlePlayButton != null) {
			
				PrefabManager.instance.googlePlayButton.gameObject.SetActive(false);
				
			}
		}
	}
	
	internal void GoogleDisplayLeaderboard() {
		
		// Opens the Play Games leaderboard screen. When the user is signed out, the request is
		// stored and GoogleOnAuth reopens it after login.
		if (Social.localUser != null && Social.localUser.authenticated) {
			
			openLeaderboardUI = false;
			
			// Show Google Play's leaderboard UI
			Social.ShowLeaderboardUI();
			
		} else {
			
			openLeaderboardUI = true;
			GoogleLogin();
		}
	}
	
	internal void GoogleOpenAchievement() {
		
		// Same pending-request pattern, using openAchievementUI.
		if(Social.localUser!=null && Social.localUser.authenticated){
			
			openAchievementUI = false;
			Social.ShowAchievementsUI();
			
		} else {
			
			openAchievementUI = true;
			GoogleLogin();
		}
	}
	
	private bool GoogleANotCompleted (string aId) {
		
		return true;
	}
	
	private void GoogleReloadAchievement() {
		
		if (!googleGotA && Social.localUser != null && Social.localUser.authenticated) {
		
		}
	}
	
	internal void GoogleAddAchievement(int type) {
		
		// Types outside the table's keys are ignored. Progress 100 unlocks the achievement in one
		// call, and GoogleOnUnlockAC marks the cached list stale on success.
		if(googleAchievementList.ContainsKey(type) && GoogleANotCompleted(googleAchievementList[type])) {
			
			Social.ReportProgress(googleAchievementList[type], 100.0f, GoogleOnUnlockAC);
		}
	}
	
	// this checks if login was successful
	public void GoogleOnAuth(bool result) {
		// Only the first successful result is acted on. A failed result leaves googleLoggedIn
		// false, so GoogleLogin can try again.
		if (!googleLoggedIn){
			googleLoggedIn = result;
			if (result) {
				// deal with logged in
				if (DataManager.settings["googlePlay"] != 1) {
					// The setting is written and saved only when it changes, so repeated logins do
					// not rewrite the settings.
					DataManager.settings["googlePlay"] = 1;
					DataManager.instance.SaveSettings();
				}

				// activate main menu buttons if we are in the main menu
				if (GameManager.instance.gameScene == gameScenes.mainMenu) {
					
					GoogleMainMenuButton();
				}
				
				// The leaderboard takes priority when both screens were requested. Both flags are
				// cleared afterwards.
				if (openLeaderboardUI) {

					GoogleDisplayLeaderboard();

				} else if (openAchievementUI) {

					GoogleOpenAchievement();
				}
				
				openAchievementUI = false;
				openLeaderboardUI = false;

            }
		}
	}
	
	public void GoogleOnSubmitScore(bool result) {

	}
	
	public void GoogleOnLoadAC (UnityEngine.SocialPlatforms.IAchievement[] achievements) {
		
		// A null array keeps the old cache and leaves googleGotA as it was.
		if (achievements != null)
		{
			googleAList = achievements;
			googleGotA = true;
		}
	}
	
	public void GoogleOnSubmitAC (bool result) {

	}
	
	public void GoogleOnUnlockAC (bool result) { // after unlocking an AC, mark the achievements as outdated
		
		if (result) {

			googleGotA = false;
		}
	}

	#endregion //Google Controls
	
	#region Facebook Controls

	//尝试去初始化
	public void CallFBInit() {
		
		// FBInitializing blocks a second FB.Init while one is pending; OnInitComplete clears it
		// and moves on to login. The error and completion flags are reset first, so the login
		// window does not pick up the result of an earlier attempt.
		if (!FB.IsInitialized && !FBInitializing) {
			
			FBInitializing = true;
			FBLoginError = false;
			facebookFullInitComplete = false;

			// Checked before FB.Init so the waiting window can already show while the SDK
			// initializes.
			FacebookLoginWindowCheck();
			
			FB.Init(OnInitComplete, OnHideUnity);
		}
	}

	private void OnHideUnity(bool isGameShown) {
		
	}
	
	internal void CallFBLogin() {

		// Without an initialized SDK this falls back to CallFBInit, whose OnInitComplete calls
		// back here. FBloggingIn blocks overlapping FB.Login calls until LoginCallback clears it.
		if (FB.IsInitialized) {
			
			if (!FBloggingIn) {
				
				FBloggingIn = true;
				FBLoginError = false;
				facebookFullInitComplete = false;

				FacebookLoginWindowCheck();
				
				// Both permissions are requested in one login. FacebookPermissionCallback later
				// reads which of them were actually granted.
				FB.Login("user_friends, publish_actions", LoginCallback);
			}
			
		} else {
			
			CallFBInit();
		}
	}
	
	private void FacebookLoginWindowCheck () {
		
		// The window starts only on the map menu and only while its parent is still on the map
		// layer. The request flag is cleared in every case, so one request opens the window at
		// most once.
		if (showFacebookLoginWindow && GameManager.instance.gameScene == gameScenes.mapMenu &&
			PrefabManager.instance.facebookLoginWindowText != null &&
			PrefabManager.instance.facebookLoginWindowText.transform.parent.gameObject.layer == (int)guiLayer.map) {
			
			// Started by name so that FacebookLoginCancel can stop it. StopCoroutine with a string
			// stops only coroutines that were started with that same string.
			StartCoroutine("FacebookLoginWindow");
		}
		
		showFacebookLoginWindow = false;
	}
	
	public IEnumerator FacebookLoginWindow () {
		
		// Runs only while the window text is off the time layer. The window itself is raised to
		// that layer just below.
		if (PrefabManager.instance.facebookLoginWindowText != null && PrefabManager.instance.facebookLoginWindowText.gameObject.layer != (int)guiLayer.time) {
			
			bool success = true;
			string message = "Logging into Facebook,\nplease wait";
			string timerText = ".";
			string dot = ".";
			int timer = 0;
			
			// disabled cancel
			if (PrefabManager.instance.facebookLoginWindowCancel != null) {
				
				// Cancel and reward start hidden. Cancel reappears after 30 seconds of waiting or
				// when an error is shown.
				PrefabManager.instance.facebookLoginWindowCancel.gameObject.SetActive(false);
			}
			
			if (PrefabManager.instance.facebookLoginWindowReward != null) {
				
				PrefabManager.instance.facebookLoginWindowReward.gameObject.SetActive(false);
			}
			
			GuiManager.instance.ToggleConfirmWindow(PrefabManager.instance.facebookLoginWindowText.transform.parent, true, (int)guiLayer.time);
			
			// wait until log in has finished, and logging in is false and logged into facebook is true
			// if we click retry during these conditions, this will stop any error messages from showing up
			while (!FBLoginError && (FBInitializing || FBloggingIn || !facebookFriendsPermission) && GameManager.instance.gameScene == gameScenes.mapMenu) {
				
				PrefabManager.instance.facebookLoginWindowText.text = message + timerText;
				
				// run loop once every 1 second
				yield return new WaitForSeconds(1.0f);
				
				// The timer counts one-second passes. The dots cycle through one, two, three and
				// back to one. Cancel shows once the timer passes 30. On the pass after the timer
				// reaches 60, the wait ends with success false, about 61 seconds after the window
				// opened.
				if (timer < 60) {
					timer ++;
					
					if (timerText.Length < 3) {
						
						timerText += dot;
						
					} else {
						
						timerText = dot;
					}
					
					if (timer > 30 && PrefabManager.instance.facebookLoginWindowCancel != null) {
						
						PrefabManager.instance.facebookLoginWindowCancel.gameObject.SetActive(true);
					}
				} else {
					
					success = false;
					
					break;
				}
			}
			// The map and its window are gone: the login has not finished.
			if (GameManager.instance.gameScene != gameScenes.mapMenu) yield break;

			// Success needs both no login error and no timeout.
			if (!FBLoginError && success) {

				if (PrefabManager.instance.facebookLoginWindowCancel != null) {
					
					PrefabManager.instance.facebookLoginWindowCancel.gameObject.SetActive(false);
				}

				PrefabManager.instance.facebookLoginWindowText.text = "Success!";
				
				// The reward is given only when FBLoginReward was set and facebookGift is still 0.
				// FBGiveLoginReward stores 1 there, so later logins show no reward.
				if (FBLoginReward && DataManager.settings["facebookGift"] == 0) {
					
					// activate reward
					if (PrefabManager.instance.facebookLoginWindowReward != null) {
						
						PrefabManager.instance.facebookLoginWindowReward.gameObject.SetActive(true);
						
						AudioManager.instance.PlayCollection(audioTypes.harp);
					}
					
					yield return new WaitForSeconds(2.0f);
					
					// give reward
					FBGiveLoginReward();//发放登录facebook的奖励
					
					// wait one more second before closing
					yield return new WaitForSeconds(1.0f);
					
				} else {
					
					yield return new WaitForSeconds(2.0f);
				}
				
				// Closing lowers the window to the confirm layer, the same layer
				// FacebookLoginCancel uses.
				GuiManager.instance.ToggleConfirmWindow(PrefabManager.instance.facebookLoginWindowText.transform.parent, false, (int)guiLayer.confirm);
				
				// activate invite friends
				if (InviteFriends.instance != null && InviteFriends.instance.openWindowCallback && !GuiManager.instance.inviteFriendsWindowOpen) {

					// The invite window opens only when it asked for this through
					// openWindowCallback and is not already open.
					InviteFriends.instance.ToggleWindow(true, true);
				}
			
			} else {
				
				// On error the window stays up with this message and a cancel button;
				// FacebookLoginCancel closes it.
				PrefabManager.instance.facebookLoginWindowText.text = "Error logging into Facebook,\nplease try later.";
				
				// add ability to cancel login window
				if (PrefabManager.instance.facebookLoginWindowCancel != null) {
					
					PrefabManager.instance.facebookLoginWindowCancel.gameObject.SetActive(true);
				}
			}
		}
		
		yield break;
	}
	
	internal void FacebookLoginCancel () {
		
		// The coroutine is stopped first so its loop cannot rewrite the text after the window
		// closes. Then the window is lowered, its text is emptied, and the cancel and reward
		// elements are hidden.
		StopCoroutine("FacebookLoginWindow");
		//parent of TEXT_FacebookLoginWindow
		if (PrefabManager.instance.facebookLoginWindowText != null) {

			GuiManager.instance.ToggleConfirmWindow(PrefabManager.instance.facebookLoginWindowText.transform.parent, false, (int)guiLayer.confirm);
			
			PrefabManager.instance.facebookLoginWindowText.text = string.Empty;
		}
		
		if (PrefabManager.instance.facebookLoginWindowCancel != null) {
			
			PrefabManager.instance.facebookLoginWindowCancel.gameObject.SetActive(false);
		}
		
		if (PrefabManager.instance.facebookLoginWindowReward != null) {
			
			PrefabManager.instance.facebookLoginWindowReward.gameObject.SetActive(false);
		}
	}
	
	// share value
	public void FacebookShare() {
		
		// When the user is signed out, the method stores a call to itself and starts a login.
		// FacebookAfterLogin runs that call once, so the request dialog opens after login without
		// another tap. 1000 is the recipient limit passed to FB.AppRequest.
		if(FB.IsLoggedIn) {
			
			FB.AppRequest(FriendSelectorMessage, null, null, null, 1000, FriendSelectorData, FriendSelectorTitle, ShareCallback);
			
		} else {

			facebookLoginProcedure = () => {
				FacebookShare();
			};
			
			CallFBLogin();
		}
	}
	
	internal void FacebookPostAchievement(int cat, int type, string title = "", string text = "") {
		
		// only enable with English language for now
		
		if (DataManager.language == languages.en && FB.IsInitialized && FB.IsLoggedIn) {
			
			// publish information for open graph
			if (facebookPublishPermission) {
				
				// The Open Graph unlock action is posted only with publish permission. The
				// /me/achievements post below is sent whenever the outer checks pass.
				Dictionary<string,string> unlock = new Dictionary<string,string> ();

				// A known type uses its fixed fragment; for example, type 5 adds
				// kind=unit&type=cobra. Other types are described by the category and type enum
				// names, and an enum value without a name prints as its number.
				if (facebookAchievementList.ContainsKey(type)) {

					unlock.Add("achievement","http://www.forest-game.example/achievements/?" + facebookAchievementList[type]);
				}
				else {

					unlock.Add("achievement","http://www.forest-game.example/achievements/?kind=new&acat="+(achievementCat)cat+"&type="+(achievementTypes)type+"&title="+Uri.EscapeDataString(title)+"&text="+Uri.EscapeDataString(text));
				}

				FB.API("/me/lumberwhack:unlock", HttpMethod.POST, PostCallback, unlock);
			}
			
			Dictionary<string,string> achievements = new Dictionary<string,string> ();
			
			if (facebookAchievementList.ContainsKey(type)) {

				// The same fragments, prefixed with realA=1, go to the achievements endpoint.
				achievements.Add("achievement","http://www.forest-game.example/achievements/?realA=1&" + facebookAchievementList[type]);
			} 
			else {

				achievements.Add("achievement","http://www.forest-game.example/achievements/?realA=1&kind=new&acat="+(achievementCat)cat+"&type="+(achievementTypes)type+"&title="+Uri.EscapeDataString(title)+"&text="+Uri.EscapeDataString(text));
			}
			
			FB.API("/me/achievements", HttpMethod.POST, PostCallbackAchievement, achievements);
		}
	}
	
	internal void FacebookPostScore(string type, int tree, int acorn, int jack, int time) {
		
		// only enable with English language for now
		
		if (DataManager.language == languages.en && FB.IsInitialized && FB.IsLoggedIn && facebookActionPermission) {
			
			//Publish information for open graph
			Dictionary<string,string> score = new Dictionary<string,string> ();
			// This post carries the values passed in. The level post below reads GameManager's
			// live counters instead, so the two can report different numbers for the same game.
			score.Add("new_score", "http://www.forest-game.example/achievements/?kind=score&type=" + type + "&tree=" + tree + "&acorn=" + acorn + "&jack=" + jack + "&time=" + time);
			FB.API("/me/lumberwhack:accomplish", HttpMethod.POST, PostCallback, score);
			
			int t = 0;
			
			// Endless time is sent in whole minutes, floored: an endlessTimer of 185 gives 3. A
			// timer of zero or less sends 0.
			if (GameManager.instance.endlessTimer > 0) {
				
				t = Mathf.FloorToInt(GameManager.instance.endlessTimer / 60);
			}
			
			Dictionary<string,string> results = new Dictionary<string,string> ();
			// Trees left are the level's tree positions minus trees lost, clamped to 0..100; for
			// example, 12 positions with 3 lost gives 9. The level name is passed through
			// Uri.EscapeDataString before it goes into the query.
			results.Add("level", "http://www.forest-game.example/achievements/?kind=complete&level=" + GameManager.level + "&levelname=" + Uri.EscapeDataString(DataManager.GetLevelName(GameManager.level)) + "&type=" + type + "&time=" + t + "&jack=" + GameManager.instance.enemiesKilled + "&acorn=" + GameManager.instance.acornLevelCollected + "&tree=" + Mathf.Clamp(DataManager.levelTreePos[GameManager.level].Length - GameManager.instance.treeLostAmount,0,100));
			FB.API("/me/lumberwhack:complete", HttpMethod.POST, PostCallback, results);
			
			// still sends this info
			Dictionary<string,string> scores = new Dictionary<string,string> ();
			// The plain scores endpoint gets the acorn argument, which the end-of-game callers
			// fill with the leaf amount.
			scores.Add("score", acorn.ToString());
			FB.API("/me/scores", HttpMethod.POST, PostCallback, scores);
		}
	}
	
	internal void FacebookPostLuckyDraw(int type, int amount) {
		
		// only enable with English language for now
		if (DataManager.language == languages.en && FB.IsInitialized && FB.IsLoggedIn && facebookActionPermission) {

			Dictionary<string,string> reward = new Dictionary<string,string> ();
			// The reward type appears in the query as its objectTypes enum name, or as a number
			// when the value has no name.
			reward.Add("reward", "http://www.forest-game.example/achievements/?kind=win&type=" + (objectTypes)type + "&amount=" + amount);
			FB.API("/me/lumberwhack:win", HttpMethod.POST, PostCallback, reward);
		}
	}
	
	internal void FacebookBrag() {

		if(FB.IsLoggedIn) {
			
			string linkName;
			string linkDescription = string.Empty;
			
			// Level 0 is treated as the endless mode: the text reports rounded minutes survived,
			// kills and leaves. Other levels report kills, acorns, and the leaf award plus the
			// replay bonus.
			if (GameManager.level == 0) {
				
				linkName = "I just survived for " + Mathf.RoundToInt(GameManager.instance.endlessTimer / 60) + " minutes!";
				linkDescription = "I also whacked " + GameManager.instance.enemiesKilled + " Lumberjacks and collected " + GameManager.instance.leafLevelCollected + " Leafs";
				
			} else {
				
				linkName = "I just whacked " + GameManager.instance.enemiesKilled + " Lumberjacks!";
				linkDescription = "I also collected " + GameManager.instance.acornLevelCollected + " Acorns and was awarded " + (GameManager.instance.leafLevelAward + GameManager.instance.leafReplayBonus) + " Leafs";
			}
			
			// With a known level name, the description ends with that name, its first letter
			// lowercased. Otherwise it just ends with an exclamation mark.
			if (DataManager.levelNames.ContainsKey(GameManager.level)) {
				
				linkDescription += " in " + GameManager.LowercaseFirst(DataManager.levelNames[GameManager.level]) + "!";
				
			} else {
				
				linkDescription += "!";
			}
			
			FB.Feed(string.Empty, "http://www.forest-game.example/", linkName, "Can you beat it?", linkDescription, "http://www.forest-game.example/achievements/Images/lumberwhack-icon.png", string.Empty, "Lumberwhack: Defend the Wild", "http://www.forest-game.example/", "Brag", null, null);
			
		} else {
			
			// Same deferred pattern as FacebookShare: the brag runs from FacebookAfterLogin once
			// login succeeds.
			facebookLoginProcedure = () => {
				
				FacebookBrag();
			};
			
			CallFBLogin();
		}
	}
	
	internal void DBFacebookShare() {
	
		if(DataManager.language == languages.en) {
			
		}
	}
	
	internal void FacebookPay(string item, string key) {
		
		// check login
		if (FB.IsLoggedIn) {
			
			// A call while signed out does nothing, and neither payment callback fires. item
			// becomes the product query value, so acorns28 gives ?product=acorns28. key is passed
			// as the product name, and the quantity is 1.
			FacebookDelegate pay_delegate = FacebookPayCallback;
			
			//items example: "acorns28"
			string query = "?product=" + item;
			
			string productName = key;
			
			FB.Canvas.Pay("http://www.forest-game.example/fb/fbProduct.php" + query,
				"purchaseitem",
				1,
				null,
				null,
				productName,
				null,
				null,
				pay_delegate);
		}
	}
	
	// get friends
	// we may want to call this if we haven't called it for a while, or on a timer
	internal void FacebookGetFriends() {

		// facebookRetrievingFriends blocks overlapping requests and is cleared by
		// FacebookParseFriendsData. facebookNewFriendsData is reset so readers wait for the fresh
		// list.
		if(FB.IsLoggedIn && !facebookRetrievingFriends) {
			
			facebookRetrievingFriends = true;
			facebookNewFriendsData = false;

            string excludeIds = string.Empty;
			
			// Pruning runs first, so only the invites that remain are used to build the exclusion
			// list.
			DataManager.instance.DeleteOldFacebookInvites();
			// exclude friends that were already invited
			if (DataManager.facebookInvites.Count > 0) {
				
				try {
					
					// prepare data
					excludeIds = "?excluded_ids=[";
					
					string tmp = string.Empty;
					
					// At most 50 ids are excluded. Each stored invite is a friend id followed by
					// the time text FacebookSaveInvite appends, and cutting the last 10 characters
					// recovers the id when that text is 10 characters long. Two entries give
					// ?excluded_ids=['a','b'].
					for (int i = 0 , amt = Mathf.Clamp(DataManager.facebookInvites.Count,0,50) ; i < amt ; i ++) {
						
						tmp = DataManager.facebookInvites[i].Substring(0, DataManager.facebookInvites[i].Length-10);
						
						excludeIds += "'" + tmp + "'";

						if (i < amt-1) {
							
							excludeIds += ",";
						}	
					}
					
					excludeIds += "]";

				} catch (Exception) {}
            }

			// With no stored invites, the query string is empty and every invitable friend is
			// requested.
			FB.API("/me/invitable_friends" + excludeIds, HttpMethod.GET, FacebookGetFriendsResult);
		}
    }
    //发送游戏邀请
	internal void FacebookInviteFriends(List<string> selectedFriends) {
		
		if (FB.IsLoggedIn) {
			
			string[] cast = null;
			
			// An empty selection leaves cast null, so no recipients are preset. Otherwise the list
			// is copied into the array FB.AppRequest expects, with at most 50 recipients.
			if (selectedFriends.Count > 0) {
				
				// convert friends list to cast
				cast = new string[selectedFriends.Count];
				
				for (int i = 0; i < selectedFriends.Count; i ++) {
					
					cast[i] = selectedFriends[i];
				}
			}
			
			FB.AppRequest("Help me battle vicious lumberjacks in Lumberwhack: Defend the wild!", to: cast, filters: null, excludeIds: null, maxRecipients: 50, data: null, title: FriendSelectorTitle, callback: FacebookInviteFriendsCallback);
		}
	}
	
	internal void FacebookGetAllRequests() {

		if (FB.IsLoggedIn) {
			
			// The reply goes to FacebookGetAllRequestCallback, which hands its text to
			// FacebookDeleteRequests to delete each pending request.
			FB.API("/me/apprequests", HttpMethod.GET, FacebookGetAllRequestCallback);
		}
	}
	
	// get a single request
	private void FacebookGetRequest (string id) {
		
		if(FB.IsInitialized) {
			
			FB.API("/" + id, HttpMethod.GET, FacebookGetRequestCallback);
		}
	}
	
	public void OnInitComplete () {
		
		// A session that is already logged in goes straight to FacebookAfterLogin. Otherwise login
		// starts, so calling CallFBInit alone leads to a login prompt.
		FBInitializing = false;

		if (FB.IsLoggedIn) {
			
			FacebookAfterLogin();
			
		} else {
			
			CallFBLogin();
		}
	}
	
	public void LoginCallback(FBResult result) {
		
		// Cleared first so that a new login can start whatever the outcome.
		FBloggingIn = false;
		
		if (result != null) {

			if (PrefabManager.instance.facebookSignIn != null) {
				
				PrefabManager.instance.facebookSignIn.StopCoroutine("FacebookConnecting");
			}

            // Only a reply with no error, some text and FB.IsLoggedIn counts as success. Every
            // other path, including a null result, falls through to the error handling below.
            if (!string.IsNullOrEmpty (result.Error)) {
				
			} else if (!string.IsNullOrEmpty (result.Text)) {
				
				if (FB.IsLoggedIn) {
					
					FacebookAfterLogin();
					return;
				}
			}
		}
		
		// Ends the login window's wait loop, which then shows the error message.
		FBLoginError = true;
		
		// re-enable Facebook login button
		if (PrefabManager.instance.facebookSignIn != null) {

			// Outside the settings layer, the sign-in button gets its retry state. On the settings
			// layer, it is moved back to the share layer. Both paths re-enable the button.
			if (PrefabManager.instance.facebookSignIn.gameObject.layer != (int)guiLayer.settings) {
				
				PrefabManager.instance.facebookSignIn.FacebookTryAgain();
				PrefabManager.instance.facebookSignIn.buttonActive = true;
				
			} else {

				GameManager.SetLayer(PrefabManager.instance.facebookSignIn.transform, (int)guiLayer.share);
				
				PrefabManager.instance.facebookSignIn.buttonActive = true;
			}
		}
	}
	
	// When we're logged in to facebook, execute Callback Procedure
	// This is how we know we have a logged in user
	private void FacebookAfterLogin() {
		
		// Starts three independent requests: friends, pending app requests and permissions. Their
		// callbacks arrive later in any order, while the stored procedure below runs at once,
		// before those replies.
		FacebookGetFriends();
		FacebookGetAllRequests();
		FacebookCheckPermission();
		
		// Cleared after running so that the action fires only once per login.
		if (facebookLoginProcedure != null) {
			facebookLoginProcedure();
			facebookLoginProcedure = null;
		}
	}

	private void FBGiveLoginReward () {

		// Adds 50 acorns, so 120 becomes 170, then calls UpdateAcornAmount. It saves facebookGift
		// as 1, so the reward check in FacebookLoginWindow fails on every later login.
		FBLoginReward = false;
		DataManager.acornAC += 50;
		DataManager.instance.UpdateAcornAmount(true);
		DataManager.settings["facebookGift"] = 1;
		DataManager.instance.SaveData();
		AudioManager.instance.PlayCollection(audioTypes.confirmDing);
	}
	
	// check permissions
	private void FacebookCheckPermission() {
		
		if (FB.IsLoggedIn) {
			
			// The reply is handled in FacebookPermissionCallback.
			FB.API("/me/permissions", HttpMethod.GET, FacebookPermissionCallback);
		}
	}
	
	// result from check permissions
	public void FacebookPermissionCallback(FBResult result) {
		
		if (result != null) {
			
			if (!String.IsNullOrEmpty(result.Error)) { 
				
			} else if (!String.IsNullOrEmpty(result.Text)) {
				
				try {
			
					// Each permission is detected by an exact text match on the reply, including
					// key order and spacing. Any other state, such as declined or missing, counts
					// as not granted.
					if (result.Text.Contains("{\"permission\":\"publish_actions\",\"status\":\"granted\"}")) {
						
						facebookPublishPermission = true;
						
					} else { //if permission not granted or declined

						facebookPublishPermission = false;
					}

					if (result.Text.Contains("{\"permission\":\"user_friends\",\"status\":\"granted\"}")) {
						
						facebookFriendsPermission = true;
						
					} else { //if permission not granted or declined

						facebookFriendsPermission = false;
					}
				}
				catch(Exception){}
			}
		}
		// On a null or error reply the flags keep their previous values, but they are still
		// applied here and to the settings toggle below.
		facebookActionPermission = facebookPublishPermission; // the Open Graph actions (scores, lucky draw) go under publish_actions
		
		// Granted publish permission turns the facebook setting on. Without it, only the sign-in
		// button is reset, and the stored setting is left as it was.
		if (facebookPublishPermission) {

			FacebookSettingsToggle(1);
			
		} else {
			
			FacebookSettingsToggle(0);
		}
	}
	
	private void FacebookSettingsToggle(int i) {
		
		// Value 1 moves the sign-in button to the settings layer; only when the setting is not yet
		// 1, it also flips the settings button and stores facebook = 1. Value 0 moves the button
		// to the share layer and re-enables it.
		if (i == 1) {
			
			if (PrefabManager.instance.facebookSignIn != null) {
				
				GameManager.SetLayer(PrefabManager.instance.facebookSignIn.transform, (int)guiLayer.settings);
			}
			
			if (DataManager.settings["facebook"] != 1) {
				
				if (PrefabManager.instance.facebookSettingsButton != null && GuiManager.instance.buttonList.ContainsKey(PrefabManager.instance.facebookSettingsButton)) {
					
					GuiManager.instance.buttonList[PrefabManager.instance.facebookSettingsButton].SettingsButtonsToggle();
				}
				
				DataManager.settings["facebook"] = 1;
				DataManager.instance.SaveSettings();
			}
		} else {
			
			if (PrefabManager.instance.facebookSignIn != null) {
				
				GameManager.SetLayer(PrefabManager.instance.facebookSignIn.transform, (int)guiLayer.share);
				PrefabManager.instance.facebookSignIn.buttonActive = true;
			}

		}
	}
	
	public void PostCallback(FBResult result) {

		if (result != null) {
			
			if (!String.IsNullOrEmpty(result.Error)) {
				
			} else {
				
			}
		}
	}
	
	public void PostCallbackAchievement(FBResult result) {

		if (result != null) {
			
			if (!String.IsNullOrEmpty(result.Error)) {

            } else {
				
			}
		}
	}
	
	public void ShareCallback(FBResult result) {
		
		if (result != null && Loader.debugMode) {
			
			if (!String.IsNullOrEmpty(result.Error)) {

            } else if (!String.IsNullOrEmpty(result.Text)) {

				var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
				object obj = 0;

				if (dict.TryGetValue ("cancelled", out obj)) {

				} else if (dict.TryGetValue ("request", out obj)) {
					
				}

			} else {

			}
		}
	}
	
	public void BragCallback(FBResult result) {

		if (result != null && Loader.debugMode) {
			
			if (!String.IsNullOrEmpty(result.Error)) {
				
			} else if (!String.IsNullOrEmpty(result.Text)) {
				
				var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
				object obj = 0;
				
				if (dict.TryGetValue ("cancelled", out obj)) {
					
				} else if (dict.TryGetValue ("request", out obj)) {

				}

			} else {
				
			}
		}
	}
	
	public void FacebookPayCallback(FBResult result) {
		
		if (result != null) {
			
			if (!String.IsNullOrEmpty(result.Error)) {
				
			} else if (!String.IsNullOrEmpty(result.Text)) {
				
				var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
				
				// Only a reply whose status is exactly completed reaches SManager.PComp and
				// returns. A null reply, an error, empty text or any other status falls through to
				// SManager.PFailed.
				if (dict.ContainsKey("status") && (string)dict["status"] == "completed") {

					string transactionId = "1234";
					SManager.PComp(transactionId, SManager.lastItemS, SManager.key);
					return;
				}

			} else {
				
			}
		}
		
		SManager.PFailed(SManager.lastItemS, false);
	}
	
	public void FacebookGetAllRequestCallback(FBResult result) {
		
		if (result != null) {
			
			if (!String.IsNullOrEmpty(result.Error)) {

			} else if (!String.IsNullOrEmpty(result.Text)) {

				// A successful reply is passed on whole to FacebookDeleteRequests.
				FacebookDeleteRequests(result.Text);
				
			} else {

			}
		}
	}
	
	public void FacebookDeleteRequests(string result) {
		
		// Expects a data array of request objects. Each object with an id gets its own DELETE
		// call, whose result goes to FacebookDeleteRequestsCallback. Parsing exceptions are caught
		// and end the pass without any report.
		if (result != null && result.Length > 0) {
			
			try {
				
				var dict = Json.Deserialize(result) as Dictionary<string, object>;
				
				if (dict != null && dict.Count > 0 && dict.ContainsKey("data") && dict["data"] != null) {
				
					var serverData = dict["data"] as List<object>;
					Dictionary<string,object> serverResult;
					
					if (serverData != null && serverData.Count > 0) {

						foreach (var element in serverData) {
							
							serverResult = element as Dictionary<string, object>;
							
							if (serverResult != null && serverResult.Count > 0 && serverResult.ContainsKey("id")) {
							
								FB.API(serverResult["id"].ToString(), HttpMethod.DELETE, FacebookDeleteRequestsCallback);
							}
						}
					}
				}

			} catch (Exception) {}
		}
	}
	
	public void FacebookDeleteRequestsCallback(FBResult result) {

		if (result != null) {
			
			if (!String.IsNullOrEmpty(result.Error)) {
				
			} else if (!String.IsNullOrEmpty(result.Text)) {
				
			}
		}
	}
	
	public void FacebookGetRequestCallback(FBResult result) {
		
		if (result != null) {
			
			if (!String.IsNullOrEmpty(result.Error)) {
				
			} else if (!String.IsNullOrEmpty(result.Text)) {
				
			}
		}
	}
	
	public void FacebookInviteFriendsCallback(FBResult result){
		
		if(result!=null){
			// A reply text of one character or less counts as empty. A longer text is parsed by
			// FacebookSaveInvite.
			Loader.DebugLog("Invite Result:\n"+result);
			
			if (!string.IsNullOrEmpty(result.Error)) {
				
				Loader.DebugLog("Invite Friends Error:\n"+result.Error);			
				
			} else if (!string.IsNullOrEmpty(result.Text) && result.Text.Length>1) {

				Loader.DebugLog("Invite Friends Success:\n"+result.Text);
				
				FacebookSaveInvite(result.Text);
				
			} else {
				
				Loader.DebugLog("Invite Friends Empty Response\n");				
			}
		}
	}
	
	// save friends data to our remove list
	// add any friends not in our list to our friends list
	private void FacebookSaveInvite(string result) {
		
		// Needs both a request field and a to array of recipient ids. Each id gets a timestamped
		// entry in DataManager.facebookInvites, and FacebookGetFriends uses those entries to build
		// its exclusion list.
		if (result != null && result.Length > 0) {
			
			try {
				
				var dict = Json.Deserialize(result) as Dictionary<string, object>;
				
				if (dict != null && dict.Count > 0 && dict.ContainsKey("request") && dict["request"] != null && dict.ContainsKey("to") && dict["to"] != null) {
					string request = "";
					List<object> to = dict["to"] as List<object>;
					
					if (to != null && to.Count > 0) {
						
						int newInvites = 0;
						int friendIndex = -1;
						string addString = string.Empty;

						foreach (var element in to) {
							
							request = element as string;
							
							if (request != null) {
								
								// check if the request is already in the friends removed list
								// if it is, remove it from that list!!!
								friendIndex = GameManager.FindStartsWith(DataManager.facebookInvites, request);
								
								// remove from invites if any invites are added
								if (friendIndex >= 0) {
									
									// An id that was already invited loses its old entry and is
									// not counted as new. Re-inviting one friend and inviting one
									// new friend gives newInvites 1.
									DataManager.facebookInvites.RemoveAt(friendIndex);
									
								} else {
									
									newInvites++;
								}
								
								// The stored entry is the id followed by GameManager.getTime().
								// The Contains check skips an exact duplicate within the same
								// reply.
								addString = request + GameManager.getTime();
								if (!DataManager.facebookInvites.Contains(addString)) {
							
									DataManager.facebookInvites.Add(addString);
								}
							}
						}
						
						if (InviteFriends.instance != null) {
						
							// Set only when the reply parsed with recipients. inviteFinished below
							// is set in every case, so the invite window stops waiting.
							InviteFriends.instance.inviteResultAmount = newInvites;
						}
					}
				}
				
			} catch (Exception) {}
		}
		
		// tell the friend selector window we are done even if we have sent invites
		if (InviteFriends.instance != null) {
			
			InviteFriends.instance.inviteFinished = true;
		}
	}
	
	public void FacebookGetFriendsResult(FBResult result) {
		
		if (result != null) {
			
			if (!String.IsNullOrEmpty(result.Error)) {

			} else if (!String.IsNullOrEmpty(result.Text)) {
				
				FacebookParseFriendsData(result.Text);
				
			} else {

			}
		}
	}
	
	//解析JSon的结果
	private void FacebookParseFriendsData(string result) {
		
		try {
		
			// The friends list is replaced, not merged, and only when the reply has a data entry.
			// Each field is cast with as string, so non-string values such as nested objects are
			// stored as null.
			var serverData = Json.Deserialize(result) as Dictionary<string, object>;

			if (serverData.ContainsKey("data") && serverData["data"] != null) {
				
				facebookFriends = new List<Dictionary<string, string>> ();

				var dataValue = serverData["data"] as List<object>;
				
				foreach (var obj in dataValue) {
					
					Dictionary <string, string> temp = new Dictionary<string, string>();

					var receivedUser = obj as Dictionary<string, object>;
					
					foreach (var user in receivedUser) {
						
						temp.Add(user.Key, user.Value as string);
					}
					
					facebookFriends.Add(temp);
				}
				
				// facebookNewFriendsData becomes true only for a non-empty list.
				if (facebookFriends.Count > 0) {
					
					facebookNewFriendsData = true;
				}
			}
			
		} catch (Exception) {}

		// Both flags are set even after a parse failure, so FacebookGetFriends can run again and
		// the login chain counts as finished.
		facebookRetrievingFriends = false;

		facebookFullInitComplete = true;
	}
	#endregion // Facebook Controls

	#region Twitter Controls
	//暂时不管推特
	
	private void TwitterInit() {
		
	}
	
	// Twitter Login
	private void TwitterLogin() {
		
	}
	
	internal void TwitterShare() {
		
		if (!twitterInit) {
			
			TwitterInit();
		}
	}
	
	internal void DBTwitterShare() {
		
	}

	private void tweetSheetCompleted(bool didSucceed) {

		// don't do anything
	}

	#endregion // Twitter Controls

	#region GameCenter Controls

	internal void GameCenterInit() {
		
		if (!gameCenterInit) { // don't want to double run this
			
			gameCenterInit = true;
			
			GameCenterLogin();
			
		}
	}
	
	// log into GameCenter
	internal void GameCenterLogin() {
		
		
	}
	
	internal void GameCenterDisplayLeaderboard () { // from button - display the leaderboard to the player.
		
		// Same pending-request pattern as the Google and Amazon versions; GameCenterOnAuth opens
		// the stored screen after a successful login.
		if (Social.localUser != null && Social.localUser.authenticated) {
			
			openLeaderboardUI = false;
			Social.ShowLeaderboardUI();
			
		} else {
			
			openLeaderboardUI = true;
			GameCenterLogin();
		}
	}
	
	internal void GameCenterOpenAchievement () { // from button - display the achievements to the player
		
		if(Social.localUser!=null && Social.localUser.authenticated){
			
			openAchievementUI = false;
			Social.ShowAchievementsUI();
			
		} else {
			
			openAchievementUI = true;
			GameCenterLogin();
		}
	}
	
	// test if an achievement is not completed
	private bool GameCenterANotCompleted (string aId) {
		
		// Returns false only when the cached list holds this id marked completed; otherwise the
		// caller reports it.
		if (gameCenterAList != null && Social.localUser != null && Social.localUser.authenticated) {
			
			foreach (UnityEngine.SocialPlatforms.IAchievement a in gameCenterAList) { // for each achievement in the list
				
				if(a.id == aId && a.completed) { // if it matches
					
					return false; // not not completed
				}	
			} // complete loop
		}
		
		return true;
	}
	
	// reload achevements - called when an AC has been unlocked
	private void GameCenterReloadAchievement() {
		
		if (!gameCenterGotA && Social.localUser != null && Social.localUser.authenticated) {
		
			Social.LoadAchievements(GameCenterOnLoadAC);
		}
	}
	
	internal void GameCenterAddAchievement(int type) {
		
		// A type missing from the table is ignored. Progress 100 unlocks the achievement in one
		// call, and GameCenterOnUnlockAC marks the cache stale on success.
		if(gameCenterAchievementList.ContainsKey(type) && GameCenterANotCompleted(gameCenterAchievementList[type])) {
			
			Social.ReportProgress(gameCenterAchievementList[type], 100.0f, GameCenterOnUnlockAC);
			
		}
	}
	
	// this checks if login was successful
	public void GameCenterOnAuth(bool result) {
		
		// Same first-success rule as AmazonOnAuth. The gamecenter setting is saved when it
		// changes, achievements are loaded if not cached, and a pending screen is opened with the
		// leaderboard first.
		if (!gameCenterLoggedIn){
			
			gameCenterLoggedIn = result;
			
			if (result) {
				
				// deal with logged in
				
				// save Settings
				if (DataManager.settings["gamecenter"] != 1) {
					
					DataManager.settings["gamecenter"] = 1;
					
					DataManager.instance.SaveSettings();
				}
				
				// retrieve achievements if we haven't yet
				if(!gameCenterGotA) {
					
					Social.LoadAchievements(GameCenterOnLoadAC);
				}
				
				if (openLeaderboardUI) {
					
					GameCenterDisplayLeaderboard();
					
				} else if (openAchievementUI) {
					
					GameCenterOpenAchievement();
				}
				
				openAchievementUI = false;
				openLeaderboardUI = false;
				
			}
		}
	}
	
	public void GameCenterOnSubmitScore(bool result) {

	}
	
	public void GameCenterOnLoadAC (UnityEngine.SocialPlatforms.IAchievement[] achievements) {
		
		// A null array keeps the old cache and leaves gameCenterGotA unchanged.
		if (achievements != null)
		{
			gameCenterAList = achievements;
			gameCenterGotA = true;
		}
	}
	
	public void GameCenterOnSubmitAC (bool result) {
		
	}
	
	public void GameCenterOnUnlockAC (bool result) { // after unlocking an AC, mark the achievements as outdated
		
		// A successful unlock marks the cache stale for GameCenterReloadAchievement.
		if (result) {

			gameCenterGotA = false;
		}
	}
	#endregion // GameCenter Controls
	
	#region Generic
	
	// A function to reverse a string
	private string RT(string input) {
		
		char[] chars = input.ToCharArray();
		
		Array.Reverse(chars);
		
		return new string(chars);
	}
	#endregion // Generic
	#endregion // SocialManager
}
