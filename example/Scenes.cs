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

	// The GUI camera shows the GUI layers 23 to 31 (fades, movie, buttons, pop-ups, windows 29-31) but the lists, which
	// their window's own camera shows while the window is open (ToggleWindow's specialCamera); the world camera shows
	// the rest but layer 1, the game's hidden layer.
	internal const int GuiMask = unchecked((int)0xFF800000) & ~(1 << List);
	internal const int WorldMask = unchecked((int)~0xFF800000) & ~(1 << Hidden);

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
		// No DataManager here: the first one wakes in the main menu, where TextManager.SetLanguage (run from its
		// Start in a build of another language) finds the GameManager that its restyling of the labels reads.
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
		Values(delegate { PrefabValues(pm); MenuValues(pm); });
		pm = Managers();
	}

	// The main menu's buttons apart: the play button in the middle, the social buttons along the bottom (MainMenuUI
	// moves the left ones further left and the right ones further right by the screen's width offset).
	static void MenuValues(PrefabManager pm)
	{
		pm.mainMenuPlayButton.transform.position = new Vector3(0f, -1f, 0f);
		Transform[] left = { pm.settingsButton.transform, pm.mailFeedbackButton, pm.googlePlayButton, pm.googlePlayConnectButton, pm.amazonButton, pm.amazonConnectButton, pm.gamecenterButton };
		for (int i = 0; i < left.Length; i++) left[i].position = new Vector3(-5f + 1.5f * (i % 3), -3.5f - 1.2f * (i / 3), 0f);
		pm.facebookButton.position = new Vector3(3f, -3.5f, 0f);
		pm.twitterButton.position = new Vector3(4.5f, -3.5f, 0f);
		pm.facebookShare.position = new Vector3(3f, -4.7f, 0f);
		// The share bubble waits hidden until GuiManager.ShowMessageBubble finds a saved game; the sign-in bubble
		// above it until ShowMessageBubble finds Facebook off, with its label on it, which its connecting dots and a
		// failed login write on.
		pm.facebookShare.gameObject.layer = Hidden;
		pm.facebookSignIn.transform.position = new Vector3(3f, -2.3f, 0f);
		pm.facebookSignIn.textMesh = LocalChild(pm.facebookSignIn.gameObject, "facebookSignInText", Hidden).AddComponent<TextMesh>();
		pm.facebookSignIn.textMesh.characterSize = 0.2f;
		pm.facebookSignIn.gameObject.layer = Hidden;
		ChildButton(pm.settingsWindow, "creditsButton", Popup, 3.5f, 1f);
		// The credits start off (ShowCredits turns them on).
		pm.credits.gameObject.SetActive(false);
		pm.credits.position = new Vector3(0f, 0f, 5f);
		string[] credits = { "credits", "credits text", "legal", "legal text", "about", "about text" };
		TextMesh[] creditTexts = { pm.creditsTitleCredits, pm.creditsTextCredits, pm.creditsTitleLegal, pm.creditsTextLegal, pm.creditsTitleAbout, pm.creditsTextAbout };
		for (int i = 0; i < credits.Length; i++) Label(creditTexts[i], pm.credits, credits[i], -4f + 4f * (i / 2), 2f - 2f * (i % 2));
		pm.creditsTextBoldCredits.transform.parent = pm.credits;
		// The save-slot window (a small window, ToggleSmallWindow: hidden at y 10 or more, its buttons on the pop-up
		// layer 26).
		SmallWindow(pm.saveSlotWindow);
		for (int i = 1; i <= 3; i++) ChildButton(pm.saveSlotWindow, "saveSlot" + i, Popup, -5f + 2.5f * i, 0f);
		// The save-slot window's delete button, and its confirm window (the text with its delete and cancel
		// buttons, hidden until a slot is picked to delete; ButtonController shows it on the button layer).
		AddButton(pm.deleteSaveSlot);
		Label(pm.saveSlotTitle, pm.saveSlotWindow, "pick save slot", 0f, 2.5f);
		pm.deleteSaveSlot.parent = pm.saveSlotWindow;
		pm.deleteSaveSlot.gameObject.layer = Popup;
		pm.deleteSaveSlot.localPosition = new Vector3(0f, -2f, 0f);
		Transform confirm = Child(pm.saveSlotWindow.gameObject, "saveSlotConfirm", Hidden).transform;
		confirm.localPosition = new Vector3(0f, 0f, -1f);
		Label(pm.saveSlotConfirmText, confirm, "delete confirm text", 0f, 1f);
		pm.saveSlotConfirmText.gameObject.layer = Hidden;
		foreach (ButtonController b in new ButtonController[] { pm.saveSlotConfirmDelete, pm.saveSlotConfirmCancel }) b.transform.parent = confirm;
		pm.saveSlotConfirmDelete.transform.localPosition = new Vector3(-2f, -1.5f, -1f);
		pm.saveSlotConfirmCancel.transform.localPosition = new Vector3(2f, -1.5f, -1f);
		foreach (ButtonController b in new ButtonController[] { pm.saveSlotConfirmDelete, pm.saveSlotConfirmCancel }) b.gameObject.layer = Hidden;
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
		// The upgrade window's two tab buttons (UpgradeValues puts them in the window): made with the scene, so they
		// are in GuiManager's button table when its Start builds the window and looks them up.
		new GameObject("upgradeTabUnits").AddComponent<ButtonController>();
		new GameObject("upgradeTabActions").AddComponent<ButtonController>();
		GameObject gallery = new GameObject("GalleryManager");
		galleryManager = gallery.AddComponent<GalleryManager>();
		// The thumbnail template the gallery copies for each item is a prefab button (CreateSliderButton takes its
		// ButtonController): an asset (Resources.Load, a new path each build; its script asleep, the copies live) on
		// the list layer, which the touch code scrolls (sLayer), holding its own separator (thisMesh, moved to its
		// right edge) and lock marker (thisMesh2, hidden until its item shows locked), so that each copy has its own.
		GameObject thumb = (GameObject)Resources.Load("Prefabs/sliderItem" + (++thumbs), typeof(GameObject));
		thumb.name = "sliderItemPrefab";
		thumb.layer = List;
		thumb.AddComponent<BoxCollider>();
		ButtonController thumbButton = thumb.AddComponent<ButtonController>();
		thumbButton.thisMesh = thumb.transform.Find("Separator").GetComponent<MeshFilter>();
		thumbButton.thisMesh.gameObject.layer = List;
		thumbButton.thisMesh2 = thumb.transform.Find("Lock").GetComponent<MeshFilter>();
		thumbButton.thisMesh2.gameObject.layer = Hidden;
		galleryManager.sliderItemPrefab = thumb.transform;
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

	static int thumbs;

	// A level: the pick screen (GameManager's selectMenu), then the fight; the level itself is built by the code.
	static void BuildLevel()
	{
		PrefabManager pm = null;
		Values(delegate { PrefabValues(pm); PickValues(pm); LevelValues(pm); BuyAcornValues(pm); });
		pm = Managers();
		// The acorn shop, which the pick screen's buy-acorns window opens.
		Shop("shopAcorn", objectTypes.acorn, objectTypes.acorn200, objectTypes.acorn800, objectTypes.acorn2400, objectTypes.acorn3900, objectTypes.acorn7000, objectTypes.acorn15000);
		// The hero prefab (prefabTable[33], which GuiManager.LevelUIRoutine copies into the level) carries
		// PlayerController. A prefab is an asset, not a scene object: Resources.Load gives one (out of the scene,
		// its scripts asleep; Instantiate makes live copies). A new path each build, as each load of the scene has
		// its own.
		GameObject hero = (GameObject)Resources.Load("Prefabs/player" + (++heroes), typeof(GameObject));
		hero.name = "player";
		hero.AddComponent<PlayerController>();
		pm.player = hero.transform;
		LevelPrefabs(pm, heroes);
		// The reward's window, a prefab (GuiManager.CreateUnlockWindow copies it), holds its continue button, to the map.
		pm.unlockWindow = Part(null, heroes, "unlockWindow");
		Away(pm.unlockWindow);
		Transform unlockContinue = Part(pm.unlockWindow, heroes, "unlockContinue");
		unlockContinue.localPosition = new Vector3(0f, -3f, 0f);
		unlockContinue.gameObject.layer = ButtonLayer;
		unlockContinue.gameObject.AddComponent<BoxCollider>();
		unlockContinue.gameObject.AddComponent<ButtonController>();
		// Its three wrapped texts (WrapText fits them to the window's 7.1 units): about 45 letters a line.
		foreach (string path in new string[] { "Text", "Details/Text", "Details/Epic details/SpecialText" }) pm.unlockWindow.Find(path).GetComponent<TextMesh>().characterSize = 0.15f;
		PreShow();
		EndlessTimer(pm, heroes);
	}

	static int heroes, parts;

	// The level's preview (GameManager.PrepareEnemyPreShow loads "PreShow<level>") holds its reward, tagged "unlock":
	// on the unlock screen after a victory it is shown (layer 16 to 0) and tapped (a button on layer 0). Level 1's is
	// "PreShowTutorial<0 or 1>".
	static void PreShow()
	{
		string name = GameManager.level == 1 ? "PreShowTutorial" + Mathf.Clamp(DataManager.tutorialLevel, 0, 1) : "PreShow" + GameManager.level;
		Transform preShow = (Transform)Resources.Load(name, typeof(Transform));
		foreach (Transform child in preShow) if (child.name == "unlock") return;
		Transform reward = Part(preShow, heroes, "unlock");
		reward.gameObject.tag = "unlock";
		reward.gameObject.layer = 16;
		reward.gameObject.AddComponent<BoxCollider>();
		reward.gameObject.AddComponent<ButtonController>();
	}

	// The end-of-level buttons (continue, retry, brag) wait hidden in one holder, which VictoryUI and DefeatUI show
	// (layer 26) and play "GameOverButtons" on.
	static void LevelValues(PrefabManager pm)
	{
		Transform buttons = pm.gameOverContinue.transform.parent;
		buttons.gameObject.AddComponent<Animation>();
		ButtonController[] row = { pm.facebookBrag, pm.gameOverReplay, pm.gameOverContinue };
		for (int i = 0; i < row.Length; i++)
		{
			row[i].transform.parent = buttons;
			row[i].transform.localPosition = new Vector3(-3f + 3f * i, -3.5f, -1f);
		}
		GameManager.SetLayer(buttons, Hidden);
		// The pause button and the victory button wait hidden until the level's GUI places and shows them; the
		// templates of the consumables' buttons and the food field wait out of the view.
		pm.pauseButton.gameObject.layer = Hidden;
		pm.victoryButton.gameObject.layer = Hidden;
		foreach (ButtonController template in new ButtonController[] { pm.consumeMelonButton, pm.consumeMushroomButton, pm.foodField })
			template.transform.position = new Vector3(0f, -40f, 0f);
		// The pause window's title, and the survival time's title beside its value (hidden with it until a survival
		// run ends), in English.
		Label(pm.pauseWindowTitle, pm.pauseWindow, "paused", 0f, 1.5f);
		Label(pm.timeTitleText, pm.timeAmountText.transform.parent, "time", 0f, 0.6f);
		GameManager.SetLayer(pm.timeAmountText.transform.parent, Hidden);
		// The food field's mesh sits in a holder whose "effect" the tutorial's food step plays (GuiManager.TooltipSteps.cs).
		Transform foodMesh = Part(Part(pm.foodField.transform, heroes, "FoodMeshHolder"), heroes, "FoodMesh");
		foodMesh.parent.gameObject.AddComponent<Animation>();
		pm.foodField.thisMesh = foodMesh.gameObject.AddComponent<MeshFilter>();
	}

	// The level's other prefabs (PrefabManager.OwnStart's table), assets like the hero: each carries the game's
	// component of its pool kind (GameManager.PrepareObject: 0 animals and 1 lumberjacks NpcController, 2 pickups
	// CollectController, 4 projectiles BulletController, 8 skills ActionController) with the objectType it is pooled
	// under; the ranged ones shoot their bulletType. The trees carry their trunk (collider on layer 18, the
	// lumberjacks' TreeCheck ray) and its seven stages.
	static void LevelPrefabs(PrefabManager pm, int n)
	{
		pm.ape = Unit(n, objectTypes.ape, false);
		pm.apeCoconut = Ranged(Unit(n, objectTypes.apeCoconut, false), objectTypes.coconut);
		pm.apeStick = Unit(n, objectTypes.apeStick, false);
		pm.gorilla = Unit(n, objectTypes.gorilla, false);
		pm.tiger = Unit(n, objectTypes.tiger, false);
		pm.cobra = Ranged(Unit(n, objectTypes.cobra, false), objectTypes.cobraSpit);
		pm.crocodile = Unit(n, objectTypes.crocodile, false);
		pm.panda = Unit(n, objectTypes.panda, false);
		pm.kangaroo = Unit(n, objectTypes.kangaroo, false);
		pm.lion = Unit(n, objectTypes.lion, false);
		pm.deer = Unit(n, objectTypes.deer, false);
		pm.rhino = Unit(n, objectTypes.rhino, false);
		pm.jackAxe = Unit(n, objectTypes.jackAxe, true);
		pm.jackSaw = Unit(n, objectTypes.jackSaw, true);
		pm.jackAxeHelmet = Unit(n, objectTypes.jackAxeHelmet, true);
		pm.jackSawHelmet = Unit(n, objectTypes.jackSawHelmet, true);
		pm.jackChainsaw = Unit(n, objectTypes.jackChainsaw, true);
		pm.jackMedic = Unit(n, objectTypes.jackMedic, true);
		pm.jackMedic.GetComponent<NpcController>().healPower = 5f;
		pm.jackRifle = Ranged(Unit(n, objectTypes.jackRifle, true), objectTypes.bullet);
		pm.jackBoss = Unit(n, objectTypes.jackBoss, true);
		pm.jackBigAxe = Unit(n, objectTypes.jackBigAxe, true);
		pm.jackTruck = Unit(n, objectTypes.jackTruck, true);
		pm.jackRunner = Unit(n, objectTypes.jackRunner, true);
		pm.jackParachute = Unit(n, objectTypes.jackParachute, true);
		pm.jackDynamite = Ranged(Unit(n, objectTypes.jackDynamite, true), objectTypes.dynamite);
		pm.jackGun = Ranged(Unit(n, objectTypes.jackGun, true), objectTypes.bulletGun);
		pm.jackNinja = Unit(n, objectTypes.jackNinja, true);
		// The big truck's effects and broken parts each sit in a holder (EnemyController moves the holders under
		// its head).
		pm.jackBigTruck = Unit(n, objectTypes.jackBigTruck, true);
		EnemyController truck = pm.jackBigTruck.GetComponent<EnemyController>();
		truck.truckSmoke = Held(pm.jackBigTruck, n, "TruckSmoke");
		truck.bigTruckSleepEffect = Held(pm.jackBigTruck, n, "BigTruckSleepEffect");
		truck.bigTruckSleepCover = Held(pm.jackBigTruck, n, "BigTruckSleepCover");
		truck.bigTruckBroken1 = Part(pm.jackBigTruck, n, "BigTruckBroken1");
		truck.bigTruckBroken2 = Part(pm.jackBigTruck, n, "BigTruckBroken2");
		truck.truckExplotion1 = Held(pm.jackBigTruck, n, "TruckExplotion1").gameObject.AddComponent<Animator>();
		truck.truckExplotion2 = Held(pm.jackBigTruck, n, "TruckExplotion2");
		// The truck is long: its front is where GameManager.MoveStopSign keeps the stop sign, 3.2 left of it; from
		// the last tree the hero's tutorial range of 8 (GuiManager.TooltipSteps.cs pointReached) reaches that front.
		pm.jackBigTruck.gameObject.AddComponent<BoxCollider>().size = new Vector3(6.4f, 3f, 1f);
		// The skills of the skill bar, by the field that holds each (the ids of DataManager.actionList).
		string[] actionFields = { "coconut", "coconuts", "instantBanana", "playerBig", "bambooSticks", "beeHive", "beaver", "fish" };
		objectTypes[] actions = { objectTypes.placeCoconutCatapult, objectTypes.placeApeCoconut, objectTypes.instantBanana, objectTypes.playerBig,
			objectTypes.placeApeStick, objectTypes.beeHive, objectTypes.beaver, objectTypes.placeMegaCatapult };
		for (int i = 0; i < actions.Length; i++)
		{
			Transform action = Part(null, n, actionFields[i]);
			action.gameObject.AddComponent<ActionController>().objectType = actions[i];
			typeof(PrefabManager).GetField(actionFields[i]).SetValue(pm, action);
		}
		// The coconut answers to two ids (31 the boost skill, 19 the hero's and the apes' throw): it carries both.
		Bullet(pm.coconut, objectTypes.coconut);
		pm.bullet = Bullet(Part(null, n, "bullet"), objectTypes.bullet);
		pm.bulletGun = Bullet(Part(null, n, "bulletGun"), objectTypes.bulletGun);
		pm.cobraSpit = Bullet(Part(null, n, "cobraSpit"), objectTypes.cobraSpit);
		pm.dynamite = Bullet(Part(null, n, "dynamite"), objectTypes.dynamite);
		pm.banana = Pickup(n, "banana", objectTypes.banana);
		pm.meat = Pickup(n, "meat", objectTypes.meat);
		pm.meatBig = Pickup(n, "meatBig", objectTypes.meatBig);
		pm.acorn = Pickup(n, "acorn", objectTypes.acorn);
		pm.dropLeaf = Pickup(n, "dropLeaf", objectTypes.leaf);
		pm.dropSmallBurger = Pickup(n, "dropSmallBurger", objectTypes.smallBurger);
		pm.dropMelon = Pickup(n, "dropMelon", objectTypes.inventoryMelon);
		pm.dropMushroom = Pickup(n, "dropMushroom", objectTypes.inventoryMushroom);
		pm.dropBigBurger = Pickup(n, "dropBigBurger", objectTypes.inventoryBurger);
		pm.dropTimeTrick = Pickup(n, "dropTimeTrick", objectTypes.inventoryBlueJelly);
		pm.dropPepper = Pickup(n, "dropPepper", objectTypes.inventoryFreeze);
		pm.dropMagnet = Pickup(n, "dropMagnet", objectTypes.inventoryShuffle);
		pm.tree = Tree(n, "tree", "TreeMesh");
		pm.homeTree = Tree(n, "homeTree", "HomeTreeMesh");
	}

	// An asset part: a blank prefab object, under parent when given (a new path for each).
	static Transform Part(Transform parent, int n, string name)
	{
		Transform part = ((GameObject)Resources.Load("Prefabs/" + name + n + "." + (++parts), typeof(GameObject))).transform;
		part.name = name;
		if (parent != null) part.parent = parent;
		return part;
	}

	static Transform Held(Transform parent, int n, string name)
	{
		return Part(Part(parent, n, name + "Holder"), n, name);
	}

	// An animal or a lumberjack: its head and shadow are its own.
	static Transform Unit(int n, objectTypes type, bool enemy)
	{
		Transform unit = Part(null, n, type.ToString());
		NpcController npc = enemy ? unit.gameObject.AddComponent<EnemyController>() : unit.gameObject.AddComponent<NpcController>();
		npc.objectType = type;
		npc.thisHead = unit;
		npc.thisShadow = Part(unit, n, "Shadow");
		npc.dmgEffects = Part(unit, n, "DmgEffects");
		npc.thisAudioLoop = unit.gameObject.AddComponent<AudioSource>();
		return unit;
	}

	static Transform Ranged(Transform unit, objectTypes bullet)
	{
		NpcController npc = unit.GetComponent<NpcController>();
		npc.attackType = attackTypes.ranged;
		npc.bulletType = bullet;
		npc.attackRange = 5f;
		return unit;
	}

	static Transform Bullet(Transform bullet, objectTypes type)
	{
		BulletController script = bullet.gameObject.AddComponent<BulletController>();
		script.objectType = type;
		script.thisMesh = bullet;
		return bullet;
	}

	static Transform Pickup(int n, string name, objectTypes type)
	{
		Transform pickup = Part(null, n, name);
		CollectController script = pickup.gameObject.AddComponent<CollectController>();
		script.objectType = type;
		script.thisMesh = pickup;
		return pickup;
	}

	static TreeController Tree(int n, string name, string mesh)
	{
		Transform tree = Part(null, n, name);
		TreeController script = tree.gameObject.AddComponent<TreeController>();
		script.thisTransform = tree;
		script.thisCollider = tree.gameObject.AddComponent<BoxCollider>();
		// The ray's hit gives the tree's root (GameManager.treeControllerTable's key) through its body.
		tree.gameObject.AddComponent<Rigidbody>().isKinematic = true;
		script.trunk = Part(tree, n, "Trunk");
		script.trunk.gameObject.layer = 18;
		// From the crown (where GameManager places the tree, y 3 to 4) down to the ground the lumberjacks walk on.
		script.trunk.localPosition = new Vector3(0f, -2f, 0f);
		// Six shrink steps take 2.2 off the trunk's width (TreeController.ShrinkTrunk).
		script.trunk.localScale = new Vector3(2.4f, 5f, 1f);
		script.trunkCollider = script.trunk.gameObject.AddComponent<BoxCollider>();
		script.trunkCollider.size = new Vector3(0.25f, 1f, 1f);
		script.treeTrunk = new Transform[7];
		for (int i = 0; i < 7; i++) script.treeTrunk[i] = Part(script.trunk, n, "TrunkStage" + i);
		script.thisMesh = Part(tree, n, mesh);
		script.thisAnimation = script.thisMesh.gameObject.AddComponent<Animation>();
		script.visibleRenderer = script.thisMesh.gameObject.AddComponent<MeshRenderer>();
		script.thisLeafFront = Part(script.thisMesh, n, "LeafFront");
		script.leftJoint = Part(tree, n, "LeftJoint").gameObject.AddComponent<FixedJoint>();
		script.leftJoint.transform.localPosition = new Vector3(-0.8f, 5f, 0f);
		script.leftJointCollider = script.leftJoint.gameObject.AddComponent<BoxCollider>();
		script.rightJoint = Part(tree, n, "RightJoint").gameObject.AddComponent<FixedJoint>();
		script.rightJoint.transform.localPosition = new Vector3(0.8f, 5f, 0f);
		script.rightJointCollider = script.rightJoint.gameObject.AddComponent<BoxCollider>();
		script.homeTreeLeafBack = Part(script.thisMesh, n, "HomeTreeLeafBack");
		script.homeTreeBranch = Part(script.thisMesh, n, "HomeTreeBranch");
		script.homeTreeBroken = Part(tree, n, "HomeTreeBroken");
		return script;
	}

	// The survival clock (GuiManager.CreateEndlessTimer copies it into the level's top bar): its label, the clock's six
	// digit slots hh:mm:ss ("Number0" tens of hours .. "Number5" seconds) and the four of the lumberjacks knocked down
	// ("Jack0" units .. "Jack3" thousands, each popping with its Animation). A slot holds ten meshes
	// "UIFoodNumber<d>Mesh"; the one shown is on layer 25, the others hidden: the clock starts at 00:00:00, the count
	// at 0.
	static void EndlessTimer(PrefabManager pm, int n)
	{
		Transform timer = Part(null, n, "endlessTimer");
		Part(timer, n, "UIEndlessTimerMesh").gameObject.AddComponent<MeshRenderer>();
		for (int slot = 0; slot < 10; slot++)
		{
			bool jack = slot >= 6;
			Transform digits = Part(timer, n, jack ? "Jack" + (slot - 6) : "Number" + slot);
			if (jack) digits.gameObject.AddComponent<Animation>();
			for (int d = 0; d < 10; d++)
			{
				bool shown = d == 0 && (!jack || slot == 6);
				Part(digits, n, "UIFoodNumber" + d + "Mesh").gameObject.layer = shown ? ButtonLayer : Hidden;
			}
		}
		pm.endlessTimer = timer;
	}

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
		// The GUI's 5.5 half-height (the 5 by 7.5 base plus the offsets GuiManager works out), so
		// the level's 7.5 half-width and CameraController.widthOffset agree with GuiManager.cameraHOffset.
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
		"credits"
	};

	// Fields whose parent the code reads (x.transform.parent): each sits in a holder of its own. Those that stand
	// in a window the code shows and hides by layer start hidden with it.
	static readonly string[] HeldFields = {
		"buyUnlockMapButton", "collectedAmountText", "defeatWindow", "finalWave", "gameOverContinue", "jacksWhackedAmountText",
		"mapAchievementButton", "mapAcornAmount", "mapEndlessButton", "mapLeafAmount", "mapMenuBottomBar", "mapMenuTopBar",
		"mapShopButton", "mapUpgradeButton", "powerupNext", "sAAmount", "timeAmountText", "toolTipAnimal", "toolTipItem",
		"treesSavedAmountText", "upgradeAcornAmount", "upgradeDetailsSpecialTitle", "upgradeLeafAmount", "victoryButton",
		"victoryWindow"
	};
	static readonly string[] HiddenHeldFields = {
		"sWaitText", "sFailedRetry", "rateSubmitYes", "windowBuyAcorn", "facebookLoginWindowText", "sConfirmText",
		"upgradeResetText", "tooltipWindow"
	};

	// Shown and hidden by layer (the code tests layer 1): they start hidden.
	static readonly string[] HiddenFields = {
		"fadeScreen", "quitWindow", "tooltipWindow", "tooltipArrow", "manyApproaching", "finalWave", "watchOut", "finishIt",
		"tooltipNotifLeft", "tooltipNotifRight", "tooltipTrunkLeft", "tooltipTrunkRight", "tooltipFightLeft", "tooltipFightRight"
	};

	// Full-screen windows: GuiManager.ToggleWindow treats y 0 as shown, so they wait out of the view.
	static readonly string[] AwayFields = { "upgradeWindow", "sWindow", "unlockWindow" };

	// A scene holds just its own buttons ("References from other scenes may be null", TextManager.cs): those of the
	// main menu, of the main menu and the map (the settings window's), of the map, of a level, of the map and a level
	// (the buy-acorns window, the acorn shop's wait and failed windows, the hints' button); the other scenes leave
	// them unset, and those no code of the game reads are unset everywhere.
	static readonly string[] MenuButtons = {
		"mainMenuPlayButton", "facebookButton", "twitterButton", "gamecenterButton", "mailFeedbackButton", "settingsButton",
		"facebookShare", "googlePlayButton", "googlePlayConnectButton", "amazonButton", "amazonConnectButton", "facebookSignIn",
		"deleteSaveSlot", "saveSlotConfirmDelete", "saveSlotConfirmCancel", "credits"
	};
	static readonly string[] MenuMapButtons = { "facebookSettingsButton", "leaderboardSettingsButton" };
	static readonly string[] MapButtons = {
		"mapAcornAmountButton", "mapLeafAmountButton", "facebookLoginWindowCancel", "inviteFriendsButton", "mapUpgradeButton",
		"mapEndlessButton", "mapBackButton", "mapSettingsButton", "mapAchievementButton", "mapScoreButton", "upgradeButtonController",
		"upgradeResetButton", "upgradeUnlockButton", "upgradeDone", "upgradeResetConfirm", "upgradeResetBuy", "upgradeResetCancel",
		"sUnitBuyButton", "dailyWindowButton", "mapShopButton", "sConfirmBuy", "sConfirmCancel", "sConfirmBuyAcorn", "sDoneButton",
		"popUpButton", "popUpCloseButton", "popUpFeedback", "rateSubmitYes", "rateSubmitNo", "buyUnlockMapButton", "buyUnlockMapItem",
		"buyUnlockMapItemClose"
	};
	static readonly string[] LevelButtons = {
		"pauseButton", "consumeMelonButton", "consumeMushroomButton", "gameOverContinue", "gameOverReplay", "facebookBrag", "foodField",
		"victoryButton", "buySlotButton", "powerupNext"
	};
	static readonly string[] MapLevelButtons = { "windowBuyAcorn", "windowBuyAcornCancel", "sWaitCancel", "sFailedRetry", "tooltipButtonController" };
	static readonly string[] UnusedButtons = {
		"inventoryButton", "inventoryMelonButton", "inventoryMushroomButton", "buyUnitSlotItem", "buyActionSlotItem", "tutorialContinue",
		"tutorialRestart"
	};

	// Leaves the fields unset: their placeholders go, before they wake.
	static void Drop(PrefabManager pm, params string[] names)
	{
		foreach (string name in names)
		{
			GameObject go = Field(pm, name).gameObject;
			go.SetActive(false);
			UnityEngine.Object.Destroy(go);
			typeof(PrefabManager).GetField(name).SetValue(pm, null);
		}
	}

	static void PrefabValues(PrefabManager pm)
	{
		string scene = Application.loadedLevelName;
		bool settingsWindow = scene == "MainMenu" || scene == "MapMenu";
		Drop(pm, UnusedButtons);
		if (scene != "MainMenu") Drop(pm, MenuButtons);
		if (!settingsWindow) Drop(pm, MenuMapButtons);
		if (scene != "MapMenu") Drop(pm, MapButtons);
		if (scene != "Level") Drop(pm, LevelButtons);
		if (scene != "MapMenu" && scene != "Level") Drop(pm, MapLevelButtons);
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
		// The whole badge bounces when its number is doubled (DailyRewardManager.DoubleReward plays its Animation).
		badge.transform.parent.gameObject.AddComponent<Animation>();
		Child(badge, "Amount", ButtonLayer).AddComponent<TextMesh>();
		// The refresh timer template of the level's buttons holds its Animation (GuiManager.CreateFadeTimer).
		if (Own<Animation>(pm.fadeTimer.gameObject) == null) pm.fadeTimer.gameObject.AddComponent<Animation>();
		// The final wave banner sits two levels into its frame (LevelUI scales finalWave.parent.parent).
		Hold(pm.finalWave.transform.parent, Hidden);
		// The pause window starts off (CatchQuit and TogglePauseWindow read activeSelf); its resume button is on the
		// pause menu's touch layer (26, TogglePauseWindow).
		pm.pauseWindow.gameObject.SetActive(false);
		// The hint's text sits in the hint window, which shows and hides it (ShowTooltip, HideTooltip); WrapText fits
		// it to 10.5 units: about 40 letters a line.
		Place(pm.tooltipText.transform, pm.tooltipWindow, 0f, Hidden);
		pm.tooltipText.characterSize = 0.25f;
		// The hint's button (of the map and a level) is the hint window itself: a tap closes the hint.
		if (pm.tooltipButtonController != null) Place(pm.tooltipButtonController.transform, pm.tooltipWindow, 0f, Hidden);
		ChildButton(pm.pauseWindow, "resumeButton", Popup, 0f, -1.5f);
		// The home tree prefab is told apart by its tag (TreeController.OwnAwake).
		pm.homeTree.tag = "homeTree";

		// The quit window holds its text and its two buttons (ButtonController: quitWindowYes, quitWindowNo); they
		// go with it to the window's layer when it shows.
		pm.quitWindowText.transform.parent = pm.quitWindow;
		pm.quitWindowText.gameObject.layer = Hidden;
		ChildButton(pm.quitWindow, "quitWindowYes", Hidden, -2f, -1.5f);
		ChildButton(pm.quitWindow, "quitWindowNo", Hidden, 2f, -1.5f);

		// The small windows (ToggleSmallWindow): hidden at y 10 or more, their buttons on the pop-up layer 26.
		SmallWindow(pm.settingsWindow);
		// One "<key>SettingsButton" per setting the player switches (DataManager.settings keys), in the main menu's
		// and the map's settings window.
		string[] settings = { "music", "sfx", "tooltip", "analytics" };
		if (settingsWindow)
		{
			for (int i = 0; i < settings.Length; i++)
			{
				ButtonController b = ChildButton(pm.settingsWindow, settings[i] + "SettingsButton", Popup, -4.5f + 2f * i, 1f);
				b.thisMesh2 = Child(b.gameObject, settings[i] + "Mark", Popup).AddComponent<MeshFilter>();
			}
			foreach (Transform t in new Transform[] { pm.facebookSettingsButton, pm.leaderboardSettingsButton })
			{
				AddButton(t);
				t.parent = pm.settingsWindow;
				t.gameObject.layer = Popup;
				t.localPosition = new Vector3(t == pm.facebookSettingsButton ? -3f : 0f, -1f, 0f);
			}
			pm.facebookSettingsButton.GetComponent<ButtonController>().thisMesh2 = Child(pm.facebookSettingsButton.gameObject, "facebookMark", Popup).AddComponent<MeshFilter>();
		}
		// The labels the scene's art holds, in the windows that show them, in English (the keys TextManager's
		// TranslateStaticText swaps for another language).
		Label(pm.settingsTitle, pm.settingsWindow, "settings", 0f, 3f);
		Label(pm.settingsText, pm.settingsWindow, "settings text", 0f, 2f);
		pm.quitWindowText.text = TextManager.GetText("quit question");

		// One icon and one count per inventory item (GuiManager.SInventoryAmounts runs over inventoryList), in the
		// shop's inventory bar.
		Place(pm.sInventory, pm.sWindow, 0f, -4.5f);
		int items = ((int[])Static(typeof(DataManager), "inventoryList")).Length;
		pm.sInventoryIcons = new Transform[items];
		pm.sInventoryAmounts = new TextMesh[items];
		for (int i = 0; i < items; i++)
		{
			pm.sInventoryIcons[i] = LocalChild(pm.sInventory.gameObject, "sInventoryIcon" + i, ButtonLayer).transform;
			pm.sInventoryAmounts[i] = LocalChild(pm.sInventory.gameObject, "sInventoryAmount" + i, ButtonLayer).AddComponent<TextMesh>();
		}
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
		// The map lies in the map menu, which the full-screen windows switch off while they are open (ToggleWindow).
		pm.map.parent = pm.mapMenu;
		int levels = ((Array)Static(typeof(DataManager), "levelDataList")).Length;
		for (int level = 1; level < levels; level++)
		{
			GameObject marker = Child(pm.mapButtons.gameObject, "Level" + level, Hidden);
			marker.transform.localPosition = new Vector3(-8f + 2f * ((level - 1) % 9), 4f - 2f * ((level - 1) / 9), 0f);
		}
		AchieveManager achieve = Find<AchieveManager>();
		DailyRewardManager daily = Find<DailyRewardManager>();
		InviteFriends invite = Find<InviteFriends>();
		GalleryValues(pm, gallery);
		// Their windows wait out of the view like the others GuiManager.ToggleWindow shows at y 0.
		Away(gallery.window);
		Away(achieve.window);
		Away(daily.window);
		Away(invite.window);
		InviteValues(pm, invite);
		SpecialCamera(gallery.galleryCamera);
		// The daily row's banner mesh has two material slots, the GUI materials that DailyRewardManager.SetItemFutureClaim
		// (and the pulse of today's row) swap for their dark ones.
		daily.dailyItem.thisMeshRenderer.sharedMaterials = new Material[] { pm.guiMaterial2, pm.guiMaterial2Opaque };
		// The rows start inactive: DailyRewardManager.CreateItem turns on only today's row, once it may be claimed.
		daily.dailyItem.buttonActive = false;
		// The claim windows of the daily gift and the achievements hold their buttons and their reward's badges,
		// which show with them on the layer their ToggleClaimWindow sets (29); they start hidden.
		ClaimWindow(daily.claimWindow, daily.claimItemContainer, daily.claimAcceptButton, daily.doubleFreeButton, daily.doublePayButton);
		ClaimWindow(achieve.claimWindow, achieve.claimItemContainer, achieve.claimAcceptButton, achieve.doubleFreeButton, achieve.doublePayButton);
		// The lists of the daily gift and the achievements are dragged by their container's holder in the window
		// (SetDrag moves itemContainer.parent); each window has its close button, the achievements their tab of the
		// online ones, the daily gift its title.
		foreach (Transform container in new Transform[] { daily.itemContainer, achieve.itemContainer })
		{
			container.parent = new GameObject(container.name + "List").transform;
		}
		Place(daily.itemContainer.parent, daily.window, 0f, 0f);
		Place(achieve.itemContainer.parent, achieve.window, 0f, 0f);
		Into(daily.closeButton, daily.window, 7f, 4.5f, ButtonLayer);
		Into(achieve.closeButton, achieve.window, 7f, 4.5f, ButtonLayer);
		Into(achieve.tabOnline, achieve.window, -4f, 4.5f, ButtonLayer);
		Label(daily.title.GetComponent<TextMesh>(), daily.window, "daily bonus", 0f, 4.5f);
		// The texts the code writes in a window are in that window, so that they show and hide with it.
		TextsInto(achieve.window, achieve.leafAmount, achieve.acornAmount);
		TextsInto(daily.window, daily.leafAmount, daily.acornAmount);
		// A row template (a prefab, out of the view) holds its own texts (as every button does, Buttons), so that each
		// copy writes its own.
		foreach (ButtonController row in new ButtonController[] { achieve.achievementItem, daily.dailyItem })
		{
			foreach (Transform text in row.transform) text.gameObject.layer = List;
			row.transform.position = new Vector3(0f, -40f, 0f);
		}
		// The achievement row's claim label is the scene's own English text (AchieveManager.SetItemStatus shows it).
		achieve.achievementItem.aClaimButtonText.text = "Claim";
		TextsInto(pm.sWindow, pm.sAAmount);
		// "Coming soon" below the map's last levels.
		Label(pm.comingSoonText, pm.map, "coming soon", 0f, -14f);
		TextsInto(pm.upgradeWindow, pm.upgradeWindowTitle, pm.upgradeLeafAmount, pm.upgradeAcornAmount, pm.upgradeDetailsTitle,
			pm.upgradeDetailsText, pm.upgradeDetailsSpecialTitle, pm.upgradeDetailsSpecialText, pm.upgradeLevelText, pm.upgradeDetailsLevel,
			pm.upgradeDetailsHp, pm.upgradeDetailsDmg, pm.upgradeNextHp, pm.upgradeNextDmg, pm.upgradeDetailsUpgradeCost, pm.upgradeResetAmount);
		// The details text wraps at 7.1 units (ToggleUpgradeDetails): about 45 letters a line.
		pm.upgradeDetailsText.characterSize = 0.15f;
		pm.upgradeDetailsSpecialText.characterSize = 0.15f;
		// The map unlock offer (GuiManager.MapTutorial.cs step 4, buyUnlockMapButton) sells the next continent; its count sits in a
		// badge (sAmount's parent).
		// It waits hidden in the middle of the view, with its close button, until the offer shows it (layer 26).
		pm.buyUnlockMapItem.objectKind = objectKinds.sUnlock;
		pm.buyUnlockMapItem.objectType = objectTypes.mapUnlock;
		Hold(pm.buyUnlockMapItem.sAmount.transform, Hidden);
		pm.buyUnlockMapItem.transform.position = new Vector3(0f, 0f, -2f);
		Into(pm.buyUnlockMapItemClose, pm.buyUnlockMapItem.transform, 2f, 1.5f, Hidden);
		pm.buyUnlockMapItem.gameObject.layer = Hidden;
		// The map's buttons sit on its bars, in front of the level markers: on the top bar the back, settings and
		// scores buttons at the left and the acorn and leaf fields (each with its button to its shop) at the right; on
		// the bottom bar the achievements, daily gift, invite and map unlock buttons at the left and the gallery,
		// upgrade, survival and shop buttons at the right (MapMenuUI moves each side out by the screen's width offset).
		Transform top = pm.mapMenuTopBar.transform, bottom = pm.mapMenuBottomBar.transform;
		top.localPosition = new Vector3(0f, 4.4f, 0f);
		bottom.localPosition = new Vector3(0f, -4.4f, 0f);
		Transform[] bar = { pm.mapBackButton.transform, pm.mapSettingsButton.transform, pm.mapScoreButton.transform, pm.mapAcornAmount.transform, pm.mapLeafAmount.transform,
			pm.mapAchievementButton.transform, pm.dailyWindowButton.transform, pm.inviteFriendsButton, pm.buyUnlockMapButton.transform,
			gallery.galleryButton.transform, pm.mapUpgradeButton.transform, pm.mapEndlessButton.transform, pm.mapShopButton.transform };
		float[] barX = { -7f, -5.5f, -4f, 4.5f, 6.5f, -7f, -5.5f, -4f, -2.5f, 2.5f, 4f, 5.5f, 7f };
		for (int i = 0; i < bar.Length; i++) OnBar(bar[i], i < 5 ? top : bottom, barX[i]);
		Place(pm.mapAcornAmountButton.transform, pm.mapAcornAmount.transform.parent, 0f, 0f);
		Place(pm.mapLeafAmountButton.transform, pm.mapLeafAmount.transform.parent, 0f, 0f);
		// The acorn and leaf fields of the map pop up with their FieldPopup clip (GuiManager.TooltipSteps.cs tutorial steps).
		foreach (Transform field in new Transform[] { pm.mapAcornAmount.transform.parent, pm.mapLeafAmount.transform.parent })
		{
			if (Own<Animation>(field.gameObject) == null) field.gameObject.AddComponent<Animation>();
		}
		// The rate window (rateSubmitYes's holder, hidden until ToggleRateWindow shows it on layer 26): its text, its
		// five stars in a holder of their own (RateWindowSubmit hides them), and the yes and no buttons, which
		// RateWindowSubmit brings out once a star is picked.
		Transform rateWindow = pm.rateSubmitYes.transform.parent;
		Transform rate = Child(rateWindow.gameObject, "rateStars", Hidden).transform;
		pm.rateStars = new ButtonController[5];
		for (int i = 0; i < 5; i++) pm.rateStars[i] = ChildButton(rate, "rateStar" + (i + 1), Hidden, -4f + 2f * i, 0.5f);
		pm.rateText.text = TextManager.GetText("please rate");
		foreach (Component c in new Component[] { pm.rateText, pm.rateSubmitNo })
		{
			c.transform.parent = rateWindow;
			c.gameObject.layer = Hidden;
		}
		pm.rateSubmitYes.gameObject.SetActive(false);
		pm.rateSubmitNo.gameObject.SetActive(false);
		// The map pop-up (GuiManager.PopUpShow): its picture button, its close button and its feedback button in one
		// window on the pop-up layer, waiting above the view at y 22 until PopUpShow brings it to y 0; the feedback
		// button shows only with the rate and version pop-ups.
		Transform popUp = new GameObject("popUpWindow").transform;
		popUp.gameObject.layer = Popup;
		popUp.position = new Vector3(0f, 22f, -2f);
		float[] popUpY = { 0.5f, 3f, -3f };
		ButtonController[] popUpButtons = { pm.popUpButton, pm.popUpCloseButton, pm.popUpFeedback };
		for (int i = 0; i < popUpButtons.Length; i++)
		{
			popUpButtons[i].transform.parent = popUp;
			popUpButtons[i].gameObject.layer = Popup;
			popUpButtons[i].transform.localPosition = new Vector3(i == 1 ? 4f : 0f, popUpY[i], 0f);
		}
		pm.popUpFeedback.gameObject.SetActive(false);
		UpgradeValues(pm);
		ShopValues(pm);
		BuyAcornValues(pm);
		Buttons();
	}

	// The pick screen before a level (GuiManager.SelectWindows.cs) and the power-up choice (GuiManager.LevelUI.cs LevelUIRoutine).
	static void PickValues(PrefabManager pm)
	{
		// The animal and skill windows wait above the view (GuiManager.selectWindowStartPos, y 10); their
		// SmallWindowShow and SmallWindowHide clips bring them in and take them out again.
		pm.selectWindow.gameObject.AddComponent<WindowSlide>();
		// The GUI's prefabs are on the GUI's layer: the texts, the bars, the window with its title and its button grid.
		foreach (Transform t in new Transform[] { pm.fontBold.transform, pm.fontTitle.transform, pm.topBar, pm.bottomBar, pm.selectWindow }) t.gameObject.layer = ButtonLayer;
		Child(pm.selectWindow.gameObject, "fontTitle", ButtonLayer).AddComponent<TextMesh>();
		Child(pm.selectWindow.gameObject, "SelectButtons", ButtonLayer);
		pm.bottomBar.gameObject.AddComponent<BarSlide>().home = pm.bottomBar.position;
		// The slot button's prefab is a buy-slot button (the skill bar's copy is marked as an action), out of the view.
		pm.buySlotButton.buttonType = buttonTypes.buySlot;
		pm.buySlotButton.transform.position = new Vector3(0f, -40f, 0f);
		// It shows no count of its own (GuiManager.sItemAmountCheck, after SManager.Ba, skips an item without one).
		pm.buySlotButton.sAmount = null;
		// The power-up window (powerupNext's holder) stays hidden until LevelUIRoutine shows it, with one shop item
		// of each power-up GameManager.SetPowerUps knows, each with its price and its count (in a badge, which
		// GuiManager.sItemAmountCheck shows while some are owned).
		Transform window = pm.powerupNext.transform.parent;
		window.gameObject.layer = Hidden;
		pm.powerupNext.gameObject.layer = Hidden;
		objectTypes[] powerUps = { objectTypes.inventoryBurger, objectTypes.inventoryBlueJelly, objectTypes.inventoryFreeze, objectTypes.inventoryShuffle };
		for (int i = 0; i < powerUps.Length; i++)
		{
			ButtonController item = ChildButton(window, powerUps[i].ToString(), Hidden, -4.5f + 3f * i, 1.5f);
			item.buttonType = buttonTypes.sItem;
			item.objectKind = objectKinds.powerup;
			item.objectType = powerUps[i];
			item.textMesh = Child(item.gameObject, "title", Hidden).AddComponent<TextMesh>();
			item.sp = Child(item.gameObject, "price", Hidden).AddComponent<TextMesh>();
			item.thisMesh2 = Child(item.gameObject, "priceIcon", Hidden).AddComponent<MeshFilter>();
			item.sAmount = Child(Child(item.gameObject, "badge", Hidden), "amount", Hidden).AddComponent<TextMesh>();
		}
	}

	// The gallery window holds its parts, so that they go with it: the tabs in a row at the top; each tab's strip
	// along the bottom (scTransform, shown by CatSwitch, holds scSliderTransform, dragged, which holds
	// scContainerTransform, the thumbnails' parent); the texts, portraits and buttons of the shown item. The parts the
	// code shows and hides through their parent have a holder of their own: the special texts, the stars with the
	// portrait's lock (SetItemText hides them all first), the epic bar; the values sit in their labels.
	static void GalleryValues(PrefabManager pm, GalleryManager gallery)
	{
		Transform window = gallery.window;
		// The window lies over the map, a little in front of the map's buttons and of the other lists (z 0).
		window.position = new Vector3(0f, 0f, -1f);
		Transform tabs = Child(window.gameObject, "galleryTabs", ButtonLayer).transform;
		tabs.localPosition = new Vector3(-4f, 4f, 0f);
		for (int i = 0; i < gallery.tabControllers.Length; i++)
		{
			ButtonController tab = gallery.tabControllers[i];
			Place(tab.transform, tabs, 3f * i, 0f);
			Place(tab.scTransform, window, 0f, -3.5f);
			Place(tab.scSliderTransform, tab.scTransform, 0f, 0f);
			// The first thumbnail's centre, half its width in from the left of the 13 units the strip shows.
			Place(tab.scContainerTransform, tab.scSliderTransform, -5.2f, 0f);
		}
		Transform special = Child(window.gameObject, "gallerySpecial", ButtonLayer).transform;
		Transform stars = Child(window.gameObject, "galleryStars", ButtonLayer).transform;
		Transform epicBar = Child(window.gameObject, "galleryEpicBar", ButtonLayer).transform;
		foreach (Component c in new Component[] { gallery.specialTitle, gallery.specialText }) Place(c.transform, special, 0f, 0f);
		foreach (Transform t in new Transform[] { gallery.portraitStar1, gallery.portraitStar2, gallery.portraitStar3, gallery.portraitEmptyStar, gallery.portraitLock })
			Place(t, stars, 0f, 0f);
		foreach (Component c in new Component[] { gallery.epicSliderTop, gallery.epicSliderBG, gallery.epicProgressText, gallery.epicProgressAmountText })
			Place(c.transform, epicBar, 0f, 0f);
		Place(gallery.toughnessValue.transform, gallery.toughness.transform, 0f, 0f);
		Place(gallery.damageValue.transform, gallery.damage.transform, 0f, 0f);
		// The enemies' damage label is the scene's own text (the code only shows and hides it). The item's text wraps
		// at 8 units (GalleryManager.SetItemText): about 53 letters a line.
		gallery.damage.text = "Damage:";
		gallery.text.characterSize = 0.15f;
		foreach (Component c in new Component[] { gallery.title, gallery.byline, gallery.toughness, gallery.damage, gallery.text, gallery.ProgressText,
			gallery.ProgressAmountText, gallery.sliderTop, gallery.sliderBG, gallery.portraitContainer })
			Place(c.transform, window, 0f, 0f);
		// The buttons of the shown item, each with its label: unlock or buy (SetItemText places it), normal or elite.
		Place(gallery.unlockButton.transform, window, -5.8f, 1.26f);
		Place(gallery.specialButton.transform, window, -4f, -1.34f);
		foreach (ButtonController button in new ButtonController[] { gallery.unlockButton, gallery.specialButton })
			Place(button.textMesh.transform, button.transform, 0f, 0f);
		// The animals' art: each prefab's "<Name>Mesh" holds the body "<Name>" and its elite look "<Name>Unlock", both
		// in the unit material (the gallery greys the locked ones and tells the unlocked by this material).
		foreach (int type in (int[])Static(typeof(DataManager), "unitList"))
		{
			string name = ((objectTypes)type).ToString();
			name = char.ToUpper(name[0]) + name.Substring(1);
			Transform mesh = Field(pm, ((objectTypes)type).ToString()).Find(name + "Mesh");
			mesh.Find(name).GetComponent<Renderer>().sharedMaterial = pm.unitMaterial;
			mesh.Find(name + "Unlock").GetComponent<Renderer>().sharedMaterial = pm.unitMaterial;
		}
	}

	static void Place(Transform t, Transform parent, float x, float y)
	{
		t.parent = parent;
		t.localPosition = new Vector3(x, y, 0f);
	}

	// ---- the Facebook windows (map) ----

	static int inviteItems;

	// The Facebook login window (the confirm window holding facebookLoginWindowText) holds its Cancel button and its
	// reward badge, so that they show and hide with it. The invite window holds its texts and buttons; the friends'
	// list (itemContainer, hidden until CreateList fills it) sits in the scroller SetDrag drags (its parent). The
	// reward window is a window over the others (ToggleRewardWindow puts it on layer 29), hidden at first, with its
	// Retry and Close (shown on an error) and the reward display (shown on a success) holding the amount and Accept.
	// A friend's row is a prefab button (an asset: its script asleep, the copies live) holding its name and its check
	// mark (thisMesh5, shown while the friend is selected), so that each copy has its own.
	static void InviteValues(PrefabManager pm, InviteFriends invite)
	{
		Transform login = pm.facebookLoginWindowText.transform.parent;
		Child(login.gameObject, "FadeScreen", Hidden);
		Into(pm.facebookLoginWindowCancel, login, 0f, -1.5f, Hidden);
		Place(pm.facebookLoginWindowReward, login, 0f, 1.5f);
		pm.facebookLoginWindowReward.gameObject.layer = Hidden;

		Transform window = invite.window;
		Place(invite.title.transform, window, 0f, 4.5f);
		Place(invite.retrieveFriendsText.transform, window, 0f, 0f);
		Place(invite.selectedFriendsAmountText.transform, window, -4f, -4.5f);
		Place(invite.rewardAmountText.transform, window, -1.5f, -4.5f);
		invite.selectedFriendsAmountText.gameObject.layer = ButtonLayer;
		invite.rewardAmountText.gameObject.layer = ButtonLayer;
		Into(invite.selectAllButton, window, 1.5f, -4.5f, ButtonLayer);
		Into(invite.inviteButton, window, 4f, -4.5f, ButtonLayer);
		Into(invite.closeButton, window, 7f, 4.5f, ButtonLayer);
		Transform scroller = Child(window.gameObject, "inviteScroller", ButtonLayer).transform;
		scroller.localPosition = new Vector3(0f, 2.5f, 0f);
		Place(invite.itemContainer, scroller, 0f, 0f);
		invite.itemContainer.gameObject.layer = Hidden;

		Transform reward = invite.rewardWindow;
		reward.gameObject.layer = Hidden;
		Place(invite.rewardWindowText.transform, reward, 0f, 1.5f);
		invite.rewardWindowText.gameObject.layer = Hidden;
		Into(invite.rewardWindowRetry, reward, -2f, -2f, Hidden);
		Into(invite.rewardWindowClose, reward, 2f, -2f, Hidden);
		invite.rewardWindowRetry.gameObject.SetActive(false);
		invite.rewardWindowClose.gameObject.SetActive(false);
		Transform display = invite.rewardWindowsRewardDisplay;
		Place(display, reward, 0f, 0f);
		display.gameObject.layer = Hidden;
		Place(invite.rewardWindowAmountText.transform, display, 0f, 0f);
		invite.rewardWindowAmountText.gameObject.layer = Hidden;
		Into(invite.rewardWindowAccept, display, 0f, -2f, Hidden);
		display.gameObject.SetActive(false);

		GameObject row = (GameObject)Resources.Load("Prefabs/inviteItem" + (++inviteItems), typeof(GameObject));
		row.name = "inviteItem";
		row.AddComponent<BoxCollider>();
		ButtonController item = row.AddComponent<ButtonController>();
		item.textMesh = Child(row, "name", Hidden).AddComponent<TextMesh>();
		// A row's name fits 3.1 units (CreateItem cuts longer ones): about 15 letters.
		item.textMesh.characterSize = 0.2f;
		item.textMeshRenderer = item.textMesh.GetComponent<Renderer>();
		item.thisMesh5 = Child(row, "check", Hidden).AddComponent<MeshFilter>();
		item.thisMesh5.gameObject.SetActive(false);
		UnityEngine.Object.Destroy(invite.inviteItem.gameObject);
		invite.inviteItem = item;
	}

	// ---- the upgrade window and the shops (map) ----

	// The upgrade window (GuiManager.UpgradeWindow.cs, GuiManager.UpgradeTabsAndButtons.cs). Each tab is a button holding its two meshes (the front one shown
	// while the tab is chosen, the behind one while it is not): the code finds the tab's button as the front
	// mesh's parent and hangs the tab's select buttons under it. The window's buttons sit in it, on the right
	// (the select buttons fill its left); the reset question is a pop-up holding its three buttons.
	static void UpgradeValues(PrefabManager pm)
	{
		Transform window = pm.upgradeWindow;
		UpgradeTab(window, "upgradeTabUnits", pm.upgradeTabUnits, pm.upgradeTabUnitsBehind, -5f);
		UpgradeTab(window, "upgradeTabActions", pm.upgradeTabActions, pm.upgradeTabActionsBehind, -2f);
		Into(pm.upgradeButtonController, window, 4f, -3f, ButtonLayer);
		Into(pm.upgradeUnlockButton, window, 6f, -3f, ButtonLayer);
		Into(pm.upgradeResetButton, window, 2f, -3f, ButtonLayer);
		Into(pm.upgradeDone, window, 7f, 4f, ButtonLayer);
		Into(pm.sUnitBuyButton, window, 6f, -1.5f, ButtonLayer);
		// The elite buy button's count badge (the shop code shows and hides sAmount's parent) and its three stars
		// (ToggleUpgradeDetails shows one per star bought).
		Place(pm.sUnitBuyButton.sAmount.transform, LocalChild(pm.sUnitBuyButton.gameObject, "AmountBadge", ButtonLayer).transform, 0f, ButtonLayer);
		pm.sUnitBuyButton.stars = new Transform[3];
		for (int i = 0; i < 3; i++)
		{
			pm.sUnitBuyButton.stars[i] = LocalChild(pm.sUnitBuyButton.gameObject, "Star" + (i + 1), ButtonLayer).transform;
			pm.sUnitBuyButton.stars[i].localPosition = new Vector3(0.5f * i, 0.6f, 0f);
		}
		Transform reset = pm.upgradeResetText.transform.parent;
		reset.position = new Vector3(0f, 0f, -5f);
		Into(pm.upgradeResetCancel, reset, -1.5f, -1.5f, Hidden);
		Into(pm.upgradeResetConfirm, reset, 1.5f, -1.5f, Hidden);
		Into(pm.upgradeResetBuy, reset, 1.5f, -1.5f, Hidden);
		// The buy button stands in the confirm button's place while no reset is left (UpgradeResetConfirm).
		pm.upgradeResetBuy.gameObject.SetActive(false);
	}

	static void UpgradeTab(Transform window, string name, Transform front, Transform behind, float x)
	{
		GameObject tab = null;
		foreach (GameObject go in Engine.Objects) if (go.name == name && Own<ButtonController>(go) != null) tab = go;
		tab.transform.parent = window;
		tab.transform.localPosition = new Vector3(x, 4f, -1f);
		tab.layer = ButtonLayer;
		tab.AddComponent<BoxCollider>().size = new Vector3(2.5f, 1f, 1f);
		front.name = name + "Front";
		front.parent = tab.transform;
		behind.parent = tab.transform;
	}

	// The item shop (GuiManager.LevelBarsAndStoreItems.cs, GuiManager.StoreWindowsAndPopUps.cs, sWindow): each tab holds its strip (shown while the tab is chosen), the
	// strip its slider (dragged), the slider the items of the tab's category (SManager.sData "cat"), a row on the
	// list layer the shop's camera shows. The confirm window holds its buttons, so that they take the window's layer
	// with it.
	static void ShopValues(PrefabManager pm)
	{
		// The shop's three tabs, in the order GuiManager.ToggleSWindow indexes them: items, animals, specials.
		pm.sTabsControllers = new ButtonController[] { ShopTab("sTabItems", Scat.i), ShopTab("sTabUnits", Scat.u), ShopTab("sTabSpecials", Scat.s) };
		Transform window = pm.sWindow;
		ButtonController[] tabs = pm.sTabsControllers;
		for (int t = 0; t < tabs.Length; t++)
		{
			Into(tabs[t], window, -4f + 3f * t, 4f, ButtonLayer);
			GameObject strip = LocalChild(window.gameObject, tabs[t].name + "Strip", List);
			GameObject slider = LocalChild(strip, tabs[t].name + "Slider", List);
			tabs[t].scTransform = strip.transform;
			tabs[t].scSliderTransform = slider.transform;
			tabs[t].scContainerTransform = LocalChild(slider, tabs[t].name + "Items", List).transform;
		}
		Into(pm.sDoneButton, window, 7f, 4f, ButtonLayer);
		int[] sList = (int[])Static(typeof(SManager), "sList");
		System.Collections.Hashtable[] sData = (System.Collections.Hashtable[])Static(typeof(SManager), "sData");
		int[] count = new int[tabs.Length];
		for (int i = 0; i < sList.Length; i++)
		{
			Scat cat = (Scat)sData[i]["cat"];
			if ((int)cat >= tabs.Length) continue;
			ButtonController item = ShopItem(tabs[(int)cat].scContainerTransform, (objectTypes)sList[i], cat, List);
			item.transform.localPosition = new Vector3(-6.5f + 3f * count[(int)cat]++, 0f, 0f);
			// Unlocks (the hero's cap, slots, map regions, the animals' elite stars, food and tree upgrades) are
			// bought as unlock items (SManager.Ba kind 12); consumables and power-ups keep the default kind.
			if (cat != Scat.i) item.objectKind = objectKinds.sUnlock;
		}

		Transform confirm = pm.sConfirmText.transform.parent;
		confirm.position = new Vector3(0f, 0f, -5f);
		Into(pm.sConfirmCancel, confirm, -1.55f, -1.5f, Hidden);
		Into(pm.sConfirmBuy, confirm, 1.55f, -1.5f, Hidden);
		Into(pm.sConfirmBuyAcorn, confirm, 1.88f, -1.5f, Hidden);
		pm.sConfirmBuyAcorn.gameObject.SetActive(false);
	}

	// The windows of the map and a level's pick screen outside the item shop: the store's wait and failed windows,
	// which hold their buttons, so that they take the window's layer with it; the buy-acorns window; the acorn and
	// leaf shops (ShopController), their packs on the pop-up layer (ShopController.ToggleWindow sets buttonLayer 26).
	static void BuyAcornValues(PrefabManager pm)
	{
		Transform wait = pm.sWaitText.transform.parent;
		wait.position = new Vector3(0f, 0f, -5f);
		Into(pm.sWaitCancel, wait, 0f, -1.5f, Hidden);
		pm.sWaitCancel.gameObject.SetActive(false);
		Transform failed = pm.sFailedRetry.transform.parent;
		failed.position = new Vector3(0f, 0f, -5f);
		pm.sFailedText.transform.parent = failed;
		pm.sFailedText.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		pm.sFailedText.gameObject.layer = Hidden;
		Into(pm.sFailedRetry, failed, 1.5f, -1.5f, Hidden);
		// Its close button (no field holds it; ButtonController knows it by name): the back key is off while it shows.
		ChildButton(failed, "sFailedClose", Hidden, -1.5f, -1.5f).transform.localPosition = new Vector3(-1.5f, -1.5f, -1f);
		// The "not enough acorns" window outside the shop: go to the acorn shop, or cancel. Its fade stays hidden while
		// the daily or achievements window dims the view (GuiManager.ToggleConfirmWindow).
		Transform buyAcorn = pm.windowBuyAcorn.transform.parent;
		buyAcorn.position = new Vector3(0f, 0f, -5f);
		Child(buyAcorn.gameObject, "FadeScreen", Hidden);
		Label(LocalChild(buyAcorn.gameObject, "windowBuyAcornText", Hidden).AddComponent<TextMesh>(), buyAcorn, "not enough acorns", 0f, 1f);
		GameManager.SetLayer(buyAcorn, Hidden);
		Into(pm.windowBuyAcorn, buyAcorn, 1.5f, -1.5f, Hidden);
		Into(pm.windowBuyAcornCancel, buyAcorn, -1.5f, -1.5f, Hidden);

		foreach (GameObject go in Engine.Objects)
		{
			ShopController shop = Own<ShopController>(go);
			if (shop == null) continue;
			Away(shop.window);
			TextsInto(shop.window, shop.title, shop.acornAmount, shop.leafAmount);
			for (int i = 0; i < shop.shopButtons.Length; i++)
			{
				ButtonController pack = shop.shopButtons[i];
				Into(pack, shop.window, -6f + 2.4f * i, 0f, Popup);
				ShopItemParts(pack);
			}
		}
	}

	// A shop item: its icon, title, price, description, count badge, and three stars (the animals' elite levels).
	static ButtonController ShopItem(Transform parent, objectTypes type, Scat cat, int layer)
	{
		GameObject go = LocalChild(parent.gameObject, type + "Item", layer);
		go.AddComponent<BoxCollider>().size = new Vector3(2.5f, 3f, 1f);
		ButtonController item = go.AddComponent<ButtonController>();
		item.buttonType = buttonTypes.sItem;
		item.objectType = type;
		item.sCat = cat;
		ShopItemParts(item);
		// The title and the price the shop's prefab shows (GuiManager.SetSItemText refreshes them from the store's
		// data, once a run and after a purchase).
		System.Collections.Hashtable data = ((System.Collections.Hashtable[])Static(typeof(SManager), "sData"))[Array.IndexOf((int[])Static(typeof(SManager), "sList"), (int)type)];
		item.textMesh.text = (string)data["title"];
		item.sp.text = ((int)data["curr"] == Curr.hard ? "$" : "") + data["p"];
		return item;
	}

	static void ShopItemParts(ButtonController item)
	{
		GameObject go = item.gameObject;
		int layer = go.layer;
		if (item.thisMesh == null) item.thisMesh = LocalChild(go, "Icon", layer).AddComponent<MeshFilter>();
		Place(item.thisMesh.transform, go.transform, 0f, layer);
		if (item.thisMesh.GetComponent<Renderer>() == null) item.thisMesh.gameObject.AddComponent<MeshRenderer>();
		item.thisMeshRenderer = item.thisMesh.GetComponent<Renderer>();
		item.textMesh = Text(item.textMesh, go.transform, "Title", 1f, layer);
		item.sd = Text(item.sd, go.transform, "Description", -0.5f, layer);
		// The description wraps at 2.9 units (GuiManager.SetSItemText): about 29 letters a line.
		item.sd.characterSize = 0.1f;
		item.sp = Text(item.sp, go.transform, "Price", -1.2f, layer);
		// The count sits in a badge the code shows and hides (sAmount's parent).
		item.sAmount = Text(item.sAmount, LocalChild(go, "AmountBadge", layer).transform, "Amount", 0f, layer);
		item.stars = new Transform[3];
		for (int i = 0; i < 3; i++) item.stars[i] = LocalChild(go, "Star" + (i + 1), layer).transform;
	}

	static TextMesh Text(TextMesh text, Transform parent, string name, float y, int layer)
	{
		if (text == null) text = new GameObject(name).AddComponent<TextMesh>();
		Place(text.transform, parent, y, layer);
		return text;
	}

	static void Place(Transform t, Transform parent, float y, int layer)
	{
		t.parent = parent;
		t.localPosition = new Vector3(0f, y, 0f);
		t.gameObject.layer = layer;
	}

	// A child at its parent's place.
	static GameObject LocalChild(GameObject parent, string name, int layer)
	{
		GameObject go = Child(parent, name, layer);
		go.transform.localPosition = Vector3.zero;
		return go;
	}

	// Puts a scene button into its window at a place of its own, with a collider.
	static void Into(ButtonController button, Transform window, float x, float y, int layer)
	{
		button.transform.parent = window;
		button.transform.localPosition = new Vector3(x, y, -1f);
		button.gameObject.layer = layer;
		if (Own<BoxCollider>(button.gameObject) == null) button.gameObject.AddComponent<BoxCollider>();
	}

	// Puts each text left at the scene's top (with its holder, when it has one) in the window, at the window's place.
	static void TextsInto(Transform window, params Component[] texts)
	{
		foreach (Component text in texts)
		{
			if (text == null) continue;
			Transform t = text.transform;
			if (t.parent != null && t.parent.name == t.name + "Holder") t = t.parent;
			if (t.parent != null) continue;
			t.parent = window;
			t.localPosition = Vector3.zero;
		}
	}

	// A claim window: its reward's badges in the middle, its accept, free and paid double buttons in a row below.
	static void ClaimWindow(Transform window, Transform badges, params ButtonController[] buttons)
	{
		Place(badges, window, 0f, 0.5f);
		for (int i = 0; i < buttons.Length; i++) Into(buttons[i], window, 2.5f * i - 2.5f, -2f, Hidden);
		GameManager.SetLayer(window, Hidden);
	}

	// Puts a map button or field (with its holder, when it has one) on a bar at x, in front of the level markers.
	static void OnBar(Transform t, Transform bar, float x)
	{
		if (t.parent != null && t.parent.name == t.name + "Holder") t = t.parent;
		t.parent = bar;
		t.localPosition = new Vector3(x, 0f, -1f);
	}

	static ButtonController ShopTab(string name, Scat cat)
	{
		ButtonController tab = new GameObject(name).AddComponent<ButtonController>();
		tab.sCat = cat;
		return tab;
	}

	static void Label(TextMesh text, Transform window, string key, float x, float y)
	{
		text.text = TextManager.GetText(key);
		text.transform.parent = window;
		text.gameObject.layer = ButtonLayer;
		text.transform.localPosition = new Vector3(x, y, 0f);
	}

	static void SpecialCamera(Camera camera)
	{
		camera.cullingMask = 1 << List;
		camera.gameObject.SetActive(false);
	}

	static void SmallWindow(Transform window)
	{
		// y 20: ToggleSmallWindow reads y 10 or more as hidden; WindowSlide stands for its show and hide clips.
		window.position = new Vector3(0f, 20f, 0f);
		window.gameObject.AddComponent<WindowSlide>();
	}

	// Where GuiManager.ToggleWindow puts a full-screen window it closes: far enough that its long lists (the
	// achievements, the daily gifts) do not hang into the view.
	static void Away(Transform window)
	{
		window.position = new Vector3(500f, 500f, window.position.z);
	}

	static void Hold(Transform t, int layer)
	{
		if (t == null || t.parent != null) return;
		GameObject holder = new GameObject(t.name + "Holder");
		holder.layer = layer;
		t.parent = holder.transform;
		if (layer == Hidden) t.gameObject.layer = Hidden;
	}

	static void AddButton(Transform t)
	{
		if (t != null && Own<ButtonController>(t.gameObject) == null) t.gameObject.AddComponent<ButtonController>();
	}

	// Every button of the scene gets a collider and the button layer, and holds its labels.
	static void Buttons()
	{
		foreach (GameObject go in Engine.Objects)
		{
			ButtonController b = Own<ButtonController>(go);
			if (b == null) continue;
			if (Own<BoxCollider>(go) == null) go.AddComponent<BoxCollider>();
			if (go.layer == 0) go.layer = ButtonLayer;
			TextsInto(go.transform, b.textMesh, b.textMesh2, b.sp, b.sd, b.sAmount, b.aClaimButtonText);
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
		return value is Component c ? c.transform : ((GameObject)value)?.transform;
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

// Stands for a bottom bar's clips: the bar waits below the view until "BottomBarShow" brings it to its place, and
// "BottomBarHide" takes it down again (the pick screen's animal and skill bars share one place).
public class BarSlide : MonoBehaviour
{
	// The bar's place in the view (the prefab's; copies keep it).
	public Vector3 home;
	Animation clips;

	void Awake()
	{
		clips = GetComponent<Animation>();
		if (clips == null) clips = gameObject.AddComponent<Animation>();
	}

	void Start()
	{
		transform.position = home + new Vector3(0f, -20f, 0f);
	}

	void Update()
	{
		if (clips["BottomBarShow"].enabled) transform.position = home;
		else if (clips["BottomBarHide"].enabled) transform.position = home + new Vector3(0f, -20f, 0f);
	}
}
