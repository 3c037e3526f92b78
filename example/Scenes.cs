// The scene table: what the game's Unity scene files would hold (the engine's part). Each scene builds the objects
// the game's code looks for (by name, by tag, by GetComponent on itself, through X.instance) with the game's
// components on them, and the values only a scene would hold: array contents, cameras, the layer or place a window
// starts on. Everything else is left to the engine's blank placeholders (unset public fields of component types).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// Layers, as the game's code uses them.
	internal const int Hidden = 1;        // no camera shows it: windows and texts put away
	internal const int Loading = 23;      // the fade and loading screens while they cover the view
	internal const int Movie = 24;        // the intro movie's scene shown
	internal const int ButtonLayer = 25;      // the GUI, and the buttons' touch layer (GuiManager.buttonLayer)
	internal const int Popup = 26;        // small windows' buttons (ToggleSmallWindow sets buttonLayer 26 once shown)
	internal const int Drag = 27;         // the map dragged with a finger (GuiManager.dragLayer)
	internal const int List = 28;         // scrolled lists: shop, gallery, daily, achievements (GuiManager.sLayer)

	// The GUI camera shows the GUI layers 23 to 31 (fades, movie, buttons, pop-ups, lists, windows 29-31); the world
	// camera shows the rest but layer 1, the game's hidden layer.
	internal const int GuiMask = unchecked((int)0xFF800000);
	internal const int WorldMask = ~GuiMask & ~(1 << Hidden);

	public static void Register()
	{
		Engine.RegisterScene("Intro", BuildIntro);
		Engine.RegisterScene("MainMenu", BuildMainMenu);
		Engine.RegisterScene("MovieIntro", BuildMovieIntro);
		Engine.RegisterScene("Loader", BuildLoader);
		Engine.RegisterScene("MapMenu", BuildMapMenu);
		Engine.RegisterScene("Level", BuildLevel);
		Engine.RegisterScene("LuckyDraw", BuildLuckyDraw);
	}

	// ---- the scenes ----

	// The logo: Intro finds "LoadingScreen" (a Renderer) and its child "UIZalneliaLogoMesh", and places itself in
	// front of the CameraController's camera; then it loads MainMenu.
	static void BuildIntro()
	{
		Values(null);
		Data();
		WorldCamera();
		GameObject loading = new GameObject("LoadingScreen");
		loading.AddComponent<MeshRenderer>();
		GameObject intro = new GameObject("Intro");
		GameObject logo = new GameObject("UIZalneliaLogoMesh");
		logo.AddComponent<MeshRenderer>();
		logo.transform.parent = intro.transform;
		Intro script = intro.AddComponent<Intro>();
		// Intro's own fallbacks (its transform, Find "LoadingScreen", its child) would find these; the fields are
		// set to them because the placeholder rule fills what a scene leaves unset.
		script.thisTransform = intro.transform;
		script.loadingScreen = loading.GetComponent<Renderer>();
		script.logoMesh = logo.transform;
	}

	// The main menu: play (save slots), settings, credits, social buttons, the quit window on the back key.
	static void BuildMainMenu()
	{
		PrefabManager pm = null;
		Values(delegate { PrefabValues(pm); });
		pm = Managers();
	}

	// The intro movie of a new game: MovieController plays its four scenes, then loads Loader.nextScene.
	static void BuildMovieIntro()
	{
		PrefabManager pm = null;
		Values(delegate { PrefabValues(pm); });
		pm = Managers();
		GameObject movie = new GameObject("MovieController");
		MovieController script = movie.AddComponent<MovieController>();
		// The movie's own transform and Animation (the clips MovieIntro_Scene1..4 play on it).
		script.thisTransform = movie.transform;
		script.thisAnimation = movie.AddComponent<Animation>();
		// The scenes 2 to 4 start hidden; IntroMovie shows each in turn on layer 24.
		script.scene1 = Child(movie, "Scene1", Movie).transform;
		script.scene2 = Child(movie, "Scene2", Hidden).transform;
		script.scene3 = Child(movie, "Scene3", Hidden).transform;
		script.scene4 = Child(movie, "Scene4", Hidden).transform;
	}

	// The loader between scenes: Loader loads Loader.nextScene and keeps itself (its loading text) over the load.
	static void BuildLoader()
	{
		Values(null);
		new GameObject("Loader").AddComponent<Loader>();
	}

	// The map: levels, the windows of upgrades, shop, gallery, daily gift, achievements, invites, the two shops.
	static void BuildMapMenu()
	{
		PrefabManager pm = null;
		GalleryManager galleryManager = null;
		Values(delegate { PrefabValues(pm); MapValues(pm, galleryManager); });
		pm = Managers();
		GameObject gallery = new GameObject("GalleryManager");
		galleryManager = gallery.AddComponent<GalleryManager>();
		// The thumbnail template the gallery copies for each item is a button (CreateSliderButton takes its
		// ButtonController).
		galleryManager.sliderItemPrefab = new GameObject("sliderItemPrefab").AddComponent<ButtonController>().transform;
		// The gallery's three tabs, in the order CatSwitch(tabControllers[0]) opens the first: animals, skills, enemies.
		galleryManager.tabControllers = new ButtonController[] {
			Tab("galleryTabUnits", objectKinds.unit), Tab("galleryTabActions", objectKinds.action), Tab("galleryTabEnemies", objectKinds.enemy)
		};
		new GameObject("AchieveManager").AddComponent<AchieveManager>();
		new GameObject("DailyRewardManager").AddComponent<DailyRewardManager>();
		new GameObject("InviteFriends").AddComponent<InviteFriends>();
		// The acorn and the leaf shop (ShopController registers by objectType), each with its packs (SManager's
		// real-money items of that currency).
		Shop("shopAcorn", objectTypes.acorn, objectTypes.acorn200, objectTypes.acorn800, objectTypes.acorn2400, objectTypes.acorn3900, objectTypes.acorn7000, objectTypes.acorn15000);
		Shop("shopLeaf", objectTypes.leaf, objectTypes.leaf250, objectTypes.leaf420, objectTypes.leaf1000, objectTypes.leaf1800, objectTypes.leaf4200, objectTypes.leaf7000);
	}

	// A level: the pick screen (GameManager's selectMenu), then the fight; the level itself is built by the code.
	static void BuildLevel()
	{
		PrefabManager pm = null;
		Values(delegate { PrefabValues(pm); });
		pm = Managers();
		// The hero prefab (prefabTable[33], which GuiManager.LevelUIRoutine copies into the level) carries
		// PlayerController. A prefab is an asset, not a scene object: Resources.Load gives one (out of the scene,
		// its scripts asleep; Instantiate makes live copies). A new path each build, as each load of the scene has
		// its own.
		GameObject hero = (GameObject)Resources.Load("Prefabs/player" + (++heroes), typeof(GameObject));
		hero.name = "player";
		hero.AddComponent<PlayerController>();
		pm.player = hero.transform;
	}

	static int heroes;

	// The lucky draw after some victories: its component shows the acorns; the back key opens the quit window.
	static void BuildLuckyDraw()
	{
		PrefabManager pm = null;
		Values(delegate {
			PrefabValues(pm);
			// Nothing in this scene fades the loading screen out at its start, so it starts hidden (the quit
			// window and GameManager.LoadScene's fade need it on layer 1).
			pm.loadingScreen.gameObject.layer = Hidden;
		});
		pm = Managers();
		new GameObject("LuckyDraw").AddComponent<LuckyDraw>();
	}

	// ---- parts shared by the scenes ----

	// The game's store of data and the score services: one each lives through the run (DontDestroyOnLoad); every
	// scene holds them so that any scene can be the first, and the copies of a later scene remove themselves.
	static void Data()
	{
		new GameObject("DataManager").AddComponent<DataManager>();
		new GameObject("ScoreManager").AddComponent<ScoreManager>();
	}

	// The world camera: CameraController takes the Camera and AudioListener on its own object.
	static Camera WorldCamera()
	{
		GameObject go = new GameObject("MainCamera");
		go.tag = "MainCamera";
		Camera camera = go.AddComponent<Camera>();
		// Orthographic with the GUI's 5.5 half-height (the 5 by 7.5 base plus the offsets GuiManager works out), so
		// the level's 7.5 half-width and CameraController.widthOffset agree with GuiManager.cameraHOffset.
		camera.orthographic = true;
		camera.orthographicSize = 5.5f;
		camera.cullingMask = WorldMask;
		go.AddComponent<AudioListener>();
		// y 3: the level's ground is near 0 and the bananas hang near 5.5 (TreeController's food slots).
		go.transform.position = new Vector3(0f, 3f, -10f);
		go.AddComponent<CameraController>();
		return camera;
	}

	// The managers of every game scene: data, cameras, GameManager, PrefabManager (the art and windows, mostly
	// placeholders), AudioManager, GuiManager (on the GUI camera). Their Starts run in this order: GameManager's loads
	// the slot's data and PrefabManager's fills the prefab tables before GuiManager's Start builds the scene's GUI.
	static PrefabManager Managers()
	{
		Data();
		Camera world = WorldCamera();
		GameObject game = new GameObject("GameManager");
		game.AddComponent<GameManager>().mainCamera = world.transform;
		PrefabManager pm = new GameObject("PrefabManager").AddComponent<PrefabManager>();
		new GameObject("AudioManager").AddComponent<AudioManager>();
		GameObject gui = new GameObject("GuiManager");
		Camera camera = gui.AddComponent<Camera>();
		// GuiManager.OwnAwake sets the orthographic size from the screen; the GUI is laid out around x, y = 0.
		camera.orthographic = true;
		camera.cullingMask = GuiMask;
		gui.transform.position = new Vector3(0f, 0f, -10f);
		GuiManager guiManager = gui.AddComponent<GuiManager>();
		// GuiManager's fallbacks (its transform, the Camera on it) are what the scene holds.
		guiManager.thisTransform = gui.transform;
		guiManager.touchCamera = camera;
		return pm;
	}

	// A gallery tab of one kind.
	static ButtonController Tab(string name, objectKinds kind)
	{
		ButtonController tab = new GameObject(name).AddComponent<ButtonController>();
		tab.objectKind = kind;
		return tab;
	}

	static void Shop(string name, objectTypes currency, params objectTypes[] packs)
	{
		ShopController shop = new GameObject(name).AddComponent<ShopController>();
		shop.objectType = currency;
		shop.shopButtons = new ButtonController[packs.Length];
		for (int i = 0; i < packs.Length; i++)
		{
			ButtonController pack = new GameObject(packs[i].ToString()).AddComponent<ButtonController>();
			pack.buttonType = buttonTypes.sItem;
			pack.objectType = packs[i];
			shop.shopButtons[i] = pack;
		}
	}

	static GameObject Child(GameObject parent, string name, int layer)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.parent = parent.transform;
		return go;
	}

	static ButtonController ChildButton(Transform parent, string name, int layer, float x, float y)
	{
		GameObject go = Child(parent.gameObject, name, layer);
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.AddComponent<BoxCollider>();
		return go.AddComponent<ButtonController>();
	}

	// The component the object holds, if any (GetComponent would add one to a placeholder).
	internal static T Own<T>(GameObject go) where T : Component
	{
		foreach (T c in go.GetComponentsInChildren<T>()) if (c.gameObject == go) return c;
		return null;
	}

	static T Find<T>() where T : Component
	{
		foreach (GameObject go in Engine.Objects)
		{
			T c = Own<T>(go);
			if (c != null) return c;
		}
		return null;
	}

	// Creates the scene's first object: its Awake runs before every other one of the scene and after the engine
	// has filled the placeholders, so the values below can be given to the placeholders too.
	static void Values(Action values)
	{
		new GameObject("SceneValues").AddComponent<SceneValues>().values = values;
	}

	// ---- values for the placeholders (run from SceneValues.Awake) ----

	// The fields the scene holds as buttons but that the code declares as Transform or Animation: ButtonController
	// acts on them by the field's name.
	static readonly string[] FieldButtons = {
		"mainMenuPlayButton", "facebookButton", "twitterButton", "gamecenterButton", "mailFeedbackButton", "facebookShare",
		"googlePlayButton", "googlePlayConnectButton", "amazonButton", "amazonConnectButton", "inviteFriendsButton",
		"credits", "upgradeTabUnits", "upgradeTabActions"
	};

	// Fields whose parent the code reads (x.transform.parent): each sits in a holder of its own. Those that stand
	// in a window the code shows and hides by layer start hidden with it.
	static readonly string[] HeldFields = {
		"buyUnlockMapButton", "collectedAmountText", "defeatWindow", "finalWave", "gameOverContinue", "jacksWhackedAmountText",
		"mapAchievementButton", "mapAcornAmount", "mapEndlessButton", "mapLeafAmount", "mapMenuBottomBar", "mapMenuTopBar",
		"mapShopButton", "mapUpgradeButton", "powerupNext", "sAAmount", "timeAmountText", "toolTipAnimal", "toolTipItem",
		"treesSavedAmountText", "upgradeAcornAmount", "upgradeDetailsSpecialTitle", "upgradeLeafAmount", "upgradeTabActions",
		"upgradeTabUnits", "victoryButton", "victoryWindow"
	};
	static readonly string[] HiddenHeldFields = {
		"sWaitText", "sFailedRetry", "rateSubmitYes", "windowBuyAcorn", "popUpButton", "facebookLoginWindowText", "sConfirmText",
		"upgradeResetText", "tooltipWindow"
	};

	// Shown and hidden by layer (the code tests layer 1): they start hidden.
	static readonly string[] HiddenFields = {
		"fadeScreen", "quitWindow", "tooltipWindow", "tooltipArrow", "manyApproaching", "finalWave", "watchOut", "finishIt",
		"tooltipNotifLeft", "tooltipNotifRight", "tooltipTrunkLeft", "tooltipTrunkRight", "tooltipFightLeft", "tooltipFightRight"
	};

	// Full-screen windows: GuiManager.ToggleWindow treats y 0 as shown, so they wait above the view.
	static readonly string[] AwayFields = { "upgradeWindow", "sWindow", "unlockWindow" };

	static void PrefabValues(PrefabManager pm)
	{
		foreach (string name in FieldButtons) AddButton(Field(pm, name));
		// The loading screen covers the view as a scene opens; the scene's start fades it out (ToggleLoadingScreen).
		pm.loadingScreen.gameObject.layer = Loading;
		foreach (string name in HiddenFields) Field(pm, name).gameObject.layer = Hidden;
		foreach (string name in AwayFields) Away(Field(pm, name));
		foreach (string name in HeldFields) Hold(Field(pm, name), 0);
		foreach (string name in HiddenHeldFields) Hold(Field(pm, name), Hidden);
		// The badge template holds its number (GuiManager.CreateNotifAmount takes the TextMesh in its children) three
		// levels down: DailyRewardManager.CreateItem moves the number's parent.parent.parent, the whole badge.
		GameObject badge = Child(Child(pm.notifAmount.gameObject, "Badge", ButtonLayer), "BadgeMesh", ButtonLayer);
		Child(badge, "Amount", ButtonLayer).AddComponent<TextMesh>();
		// The refresh timer template of the level's buttons holds its Animation (GuiManager.CreateFadeTimer).
		if (Own<Animation>(pm.fadeTimer.gameObject) == null) pm.fadeTimer.gameObject.AddComponent<Animation>();
		// The final wave banner sits two levels into its frame (LevelUI scales finalWave.parent.parent).
		Hold(pm.finalWave.transform.parent, Hidden);
		// The pause window starts off (CatchQuit and TogglePauseWindow read activeSelf).
		pm.pauseWindow.gameObject.SetActive(false);
		// The home tree prefab is told apart by its tag (TreeController.OwnAwake).
		pm.homeTree.tag = "homeTree";

		// The quit window holds its text and its two buttons (ButtonController: quitWindowYes, quitWindowNo); they
		// go with it to the window's layer when it shows.
		pm.quitWindowText.transform.parent = pm.quitWindow;
		pm.quitWindowText.gameObject.layer = Hidden;
		ChildButton(pm.quitWindow, "quitWindowYes", Hidden, -2f, -1.5f);
		ChildButton(pm.quitWindow, "quitWindowNo", Hidden, 2f, -1.5f);

		// The small windows (ToggleSmallWindow): hidden at y 10 or more, their buttons on the pop-up layer 26.
		SmallWindow(pm.saveSlotWindow);
		for (int i = 1; i <= 3; i++) ChildButton(pm.saveSlotWindow, "saveSlot" + i, Popup, -5f + 2.5f * i, 0f);
		SmallWindow(pm.settingsWindow);
		// One "<key>SettingsButton" per setting the player switches (DataManager.settings keys), then the credits.
		string[] settings = { "music", "sfx", "tooltip", "analytics" };
		for (int i = 0; i < settings.Length; i++) ChildButton(pm.settingsWindow, settings[i] + "SettingsButton", Popup, -4.5f + 2f * i, 1f);
		ChildButton(pm.settingsWindow, "creditsButton", Popup, 3.5f, 1f);
		foreach (Transform t in new Transform[] { pm.facebookSettingsButton, pm.leaderboardSettingsButton, pm.facebookSignIn.transform })
		{
			AddButton(t);
			t.parent = pm.settingsWindow;
			t.gameObject.layer = Popup;
		}
		pm.facebookSettingsButton.localPosition = new Vector3(-3f, -1f, 0f);
		pm.leaderboardSettingsButton.localPosition = new Vector3(0f, -1f, 0f);
		pm.facebookSignIn.transform.localPosition = new Vector3(3f, -1f, 0f);

		// The shop's three tabs, in the order GuiManager.ToggleSWindow indexes them: items, animals, specials.
		pm.sTabsControllers = new ButtonController[] { ShopTab("sTabItems", Scat.i), ShopTab("sTabUnits", Scat.u), ShopTab("sTabSpecials", Scat.s) };
		// One icon and one count per inventory item (GuiManager.SInventoryAmounts runs over inventoryList).
		int items = ((int[])Static(typeof(DataManager), "inventoryList")).Length;
		pm.sInventoryIcons = new Transform[items];
		pm.sInventoryAmounts = new TextMesh[items];
		for (int i = 0; i < items; i++)
		{
			pm.sInventoryIcons[i] = new GameObject("sInventoryIcon" + i).transform;
			pm.sInventoryAmounts[i] = new GameObject("sInventoryAmount" + i).AddComponent<TextMesh>();
		}
		// The rate window's five stars, in their window (hidden until ToggleRateWindow shows it).
		Transform rate = new GameObject("rateWindow").transform;
		rate.gameObject.layer = Hidden;
		pm.rateStars = new ButtonController[5];
		for (int i = 0; i < 5; i++) pm.rateStars[i] = ChildButton(rate, "rateStar" + (i + 1), Hidden, -4f + 2f * i, 0f);
		// Fade materials for units fading in or out together (NpcController.NpcFadeMaterial takes the next one).
		pm.unitMaterialFade = new Material[4];
		for (int i = 0; i < 4; i++) pm.unitMaterialFade[i] = new Material();
		// The special cameras (shop list, achievements and daily list) start off and show the list layer only.
		foreach (Camera camera in new Camera[] { pm.sCamera, pm.aCamera }) SpecialCamera(camera);
		Buttons();
	}

	static void MapValues(PrefabManager pm, GalleryManager gallery)
	{
		// The map is dragged by its collider on the drag layer; the collider lies behind the buttons (z +40).
		pm.map.gameObject.layer = Drag;
		BoxCollider mapCollider = pm.map.gameObject.AddComponent<BoxCollider>();
		mapCollider.size = new Vector3(60f, 40f, 1f);
		mapCollider.center = new Vector3(0f, 0f, 40f);
		// The level markers: one child "Level<n>" of mapButtons for each level of the game (PrepareMap parses the
		// number from the name), waiting hidden on layer 1 until a path opens it; mapButtons moves with the map.
		// They are laid out in rows of nine, 2 units apart, from the top left of the view.
		pm.mapButtons.parent = pm.map;
		int levels = ((Array)Static(typeof(DataManager), "levelDataList")).Length;
		for (int level = 1; level < levels; level++)
		{
			GameObject marker = Child(pm.mapButtons.gameObject, "Level" + level, Hidden);
			marker.transform.localPosition = new Vector3(-8f + 2f * ((level - 1) % 9), 4f - 2f * ((level - 1) / 9), 0f);
		}
		AchieveManager achieve = Find<AchieveManager>();
		DailyRewardManager daily = Find<DailyRewardManager>();
		InviteFriends invite = Find<InviteFriends>();
		// Their windows wait above the view like the others GuiManager.ToggleWindow shows at y 0.
		Away(gallery.window);
		Away(achieve.window);
		Away(daily.window);
		Away(invite.window);
		foreach (GameObject go in Engine.Objects)
		{
			ShopController shop = Own<ShopController>(go);
			if (shop != null) Away(shop.window);
		}
		SpecialCamera(gallery.galleryCamera);
		// The daily row's banner mesh has two material slots (DailyRewardManager.SetItemFutureClaim writes both).
		daily.dailyItem.thisMeshRenderer.sharedMaterials = new Material[] { new Material(), new Material() };
		Buttons();
	}

	static ButtonController ShopTab(string name, Scat cat)
	{
		ButtonController tab = new GameObject(name).AddComponent<ButtonController>();
		tab.sCat = cat;
		return tab;
	}

	static void SpecialCamera(Camera camera)
	{
		camera.orthographic = true;
		camera.cullingMask = 1 << List;
		camera.gameObject.SetActive(false);
	}

	static void SmallWindow(Transform window)
	{
		// y 20: ToggleSmallWindow reads y 10 or more as hidden; WindowSlide stands for its show and hide clips.
		window.position = new Vector3(0f, 20f, 0f);
		window.gameObject.AddComponent<WindowSlide>();
	}

	static void Away(Transform window)
	{
		window.position = new Vector3(0f, 20f, window.position.z);
	}

	static void Hold(Transform t, int layer)
	{
		if (t.parent != null) return;
		GameObject holder = new GameObject(t.name + "Holder");
		holder.layer = layer;
		t.parent = holder.transform;
		if (layer == Hidden) t.gameObject.layer = Hidden;
	}

	static void AddButton(Transform t)
	{
		if (Own<ButtonController>(t.gameObject) == null) t.gameObject.AddComponent<ButtonController>();
	}

	// Every button of the scene gets a collider and the button layer, and those the scene leaves at the origin a
	// place of their own: a grid over the view (1.5 by 1.2 units, 13 by 9) at z +20, behind the buttons the code
	// makes and places (near z 0) and in front of the map's drag collider.
	static void Buttons()
	{
		int slot = 0;
		foreach (GameObject go in Engine.Objects)
		{
			if (Own<ButtonController>(go) == null) continue;
			if (Own<BoxCollider>(go) == null) go.AddComponent<BoxCollider>();
			if (go.layer == 0) go.layer = ButtonLayer;
			if (go.transform.position == Vector3.zero && go.transform.localPosition == Vector3.zero)
			{
				go.transform.position = new Vector3(-9f + 1.5f * (slot % 13), 4.8f - 1.2f * (slot / 13 % 9), 20f);
				slot++;
			}
		}
	}

	// A script's "thisTransform" is its own transform (the scripts fall back to it when the field is unset; the
	// placeholder rule would give them a blank of their own instead, shared by every copy of a prefab).
	internal static void OwnTransforms()
	{
		foreach (GameObject go in Engine.Objects)
		{
			foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>())
			{
				if (script.gameObject != go) continue;
				FieldInfo field = script.GetType().GetField("thisTransform");
				if (field == null || field.FieldType != typeof(Transform)) continue;
				Transform value = (Transform)field.GetValue(script);
				if (value != null && value != script.transform && value.name == "thisTransform") field.SetValue(script, script.transform);
			}
		}
	}

	internal static Transform Field(object owner, string name)
	{
		object value = owner.GetType().GetField(name).GetValue(owner);
		return value is Component c ? c.transform : ((GameObject)value).transform;
	}

	// The game keeps its tables internal to its assembly.
	internal static object Static(Type type, string name)
	{
		return type.GetField(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).GetValue(null);
	}
}

// The scene's first script: runs the scene's values on the placeholders once the engine has filled them.
public class SceneValues : MonoBehaviour
{
	internal Action values;

	void Awake()
	{
		Scenes.OwnTransforms();
		if (values != null) values();
	}
}

// Stands for a small window's clips: "SmallWindowShow" brings the window into the view (y 0), "SmallWindowHide" takes
// it back above (y 20), as GuiManager.ToggleSmallWindow expects of them.
public class WindowSlide : MonoBehaviour
{
	Animation clips;

	void Awake()
	{
		clips = GetComponent<Animation>();
		if (clips == null) clips = gameObject.AddComponent<Animation>();
	}

	void Update()
	{
		Vector3 p = transform.position;
		if (clips["SmallWindowShow"].enabled) transform.position = new Vector3(p.x, 0f, p.z);
		else if (clips["SmallWindowHide"].enabled) transform.position = new Vector3(p.x, 20f, p.z);
	}
}
