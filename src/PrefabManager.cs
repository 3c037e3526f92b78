/*
 * Holds the scene's references to prefabs, materials, fonts and GUI objects, all assigned in the
 * inspector, and exposes them through a static instance. Awake publishes that instance, clears the
 * prefab table and caches Renderer and Animation components from some of the referenced objects.
 * Start does work only in the map and select scenes. There it copies the unit and action buttons
 * into GuiManager's lists by slot index, and registers prefabs and icons under integer keys in two
 * dictionaries. Trash and EmptyTrash let objects be hidden at once and then destroyed together in
 * one later batch.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PrefabManager : MonoBehaviour
{
    /// <summary>
    /// Unity creates MonoBehaviour instances itself, so setup belongs in Awake and Start rather
    /// than here; only the field initializers at the bottom of the class run at construction.
    /// </summary>
    public PrefabManager()
    {
    }

    // Fields
    internal static PrefabManager instance;

    public Renderer loadingScreen;

    public Renderer fadeScreen;

    /// <summary>
    /// Parent for parked objects; when it is left unassigned, both Trash and EmptyTrash do nothing
    /// at all.
    /// </summary>
    public Transform trashBin;

    public Transform defaultButton;

    public Transform defaultButtonLarge;

    /// <summary>
    /// Its Renderer is cached into fontNormalRenderer during Awake when this reference is assigned.
    /// </summary>
    public TextMesh fontNormal;

    /// <summary>
    /// Filled in OwnAwake from fontNormal; stays null when fontNormal is unassigned or before Awake
    /// has run.
    /// </summary>
    internal Renderer fontNormalRenderer;

    public TextMesh fontBold;

    /// <summary>
    /// Filled in OwnAwake from fontBold; stays null when fontBold is unassigned.
    /// </summary>
    internal Renderer fontBoldRenderer;

    public TextMesh fontTitle;

    /// <summary>
    /// Filled in OwnAwake from fontTitle; stays null when fontTitle is unassigned.
    /// </summary>
    internal Renderer fontTitleRenderer;

    /// <summary>
    /// Unlike the other font meshes, no Renderer is cached for this one in Awake.
    /// </summary>
    public TextMesh fontNumber;

    public TextMesh fontArial;

    /// <summary>
    /// Filled in OwnAwake from fontArial; stays null when fontArial is unassigned.
    /// </summary>
    internal Renderer fontArialRenderer;

    /// <summary>
    /// Nothing in this class reads the materials declared from here down; they are only held as
    /// inspector references.
    /// </summary>
    public Material fontArialLightGrey;

    public Material fontTitleWhite;

    public Material fontTitleLightGrey;

    public Material fontNormalLightGrey;

    public Material guiMaterial;

    public Material guiMaterialGreyscale;

    public Material guiMaterialGreyscaleDark;

    public Material mainSpritesMaterial;

    public Material mainSpritesGreyscale;

    public Material mainSpritesFade;

    public Material guiMaterialHighlight;

    public Material guiMaterialDark;

    public Material guiMaterialDarkMedium;

    public Material guiMaterialRed;

    public Material guiMaterialYellow;

    public Material guiMaterialYellowDark;

    public Material guiMaterialOpaque;

    public Material guiMaterialOpaqueDark;

    public Material guiMaterialBehind;

    public Material guiMaterialOpaqueBehind;

    public Material guiMaterialHighlightBehind;

    public Material guiMaterialFade1;

    public Material guiMaterialFade2;

    public Material guiMaterialFade3;

    public Material guiMaterial2;

    public Material guiMaterial2Dark;

    public Material guiMaterial2Opaque;

    public Material guiMaterial2OpaqueDark;

    public Material guiMaterial2Greyscale;

    public Material guiMaterial2GreyscaleDark;

    public Material blackFadeMaterial;

    public Material blackFadeOverlayMaterial;

    public Material grassLineMaterial;

    public Material PopUpMaterial;

    public Material helsinkiWhite;

    public Material helsinkiGrey;

    public Material unitsMaterialGreyscale;

    public Transform quitWindow;

    public TextMesh quitWindowText;

    public Transform mainMenuBG;

    public Animation mainMenuBanner;

    public Animation mainMenuPlayButton;

    public Transform facebookButton;

    public Transform twitterButton;

    public Transform gamecenterButton;

    public Transform mailFeedbackButton;

    public ButtonController settingsButton;

    public Transform mainMenuTopBar;
    public Transform mainMenuBottomBar;
    public Transform saveSlotWindow;
    public TextMesh saveSlotTitle;
    public Transform deleteSaveSlot;
    public Transform deleteSaveSlotNo;
    public Transform deleteSaveSlotYes;
    public TextMesh saveSlotConfirmText;
    public ButtonController saveSlotConfirmDelete;
    public ButtonController saveSlotConfirmCancel;
    public Transform iconAcornMedium;
    public Transform iconLeaf;
    public Transform checkButton;
    public Transform settingsWindow;
    public TextMesh settingsTitle;
    public TextMesh settingsText;
    public Transform facebookSettingsButton;
    public ButtonController facebookSignIn;
    public Transform facebookShare;
    public Transform leaderboardSettingsButton;
    public Transform googlePlayButton;
    public Transform googlePlayConnectButton;
    public Transform amazonButton;
    public Transform amazonConnectButton;
    public Transform newVersion;
    public Transform credits;
    public TextMesh creditsTitleCredits;
    public TextMesh creditsTextCredits;
    public TextMesh creditsTextBoldCredits;
    public TextMesh creditsTitleLegal;
    public TextMesh creditsTextLegal;
    public TextMesh creditsTitleAbout;
    public TextMesh creditsTextAbout;
    public TextMesh mapLeafAmount;
    public TextMesh mapAcornAmount;
    public ButtonController mapAcornAmountButton;
    public ButtonController mapLeafAmountButton;
    public TextMesh facebookLoginWindowText;
    public Transform facebookLoginWindowReward;
    public ButtonController facebookLoginWindowCancel;
    public Transform inviteFriendsButton;
    public Transform mapMenu;
    public Transform mapFog;

    /// <summary>
    /// The Animation component on this object's GameObject is cached into mapMenuTopBarAnim during
    /// Awake.
    /// </summary>
    public Animation mapMenuTopBar;

    public Animation mapMenuBottomBar;

    /// <summary>
    /// Null until Awake runs, and stays null if mapMenuTopBar is unassigned; the same holds for
    /// mapMenuBottomBarAnim with mapMenuBottomBar.
    /// </summary>
    internal Animation mapMenuTopBarAnim;

    internal Animation mapMenuBottomBarAnim;

    public Transform mapButton;

    public Transform mapButtonAnimal;

    public Transform mapButtonItem;

    public Transform mapButtonDone25;

    public Transform mapButtonDone50;

    public Transform mapButtonDone75;

    public Transform mapButtonGrey;

    public Transform mapButtonAnimalGrey;

    public Transform mapButtonItemGrey;

    public Transform mapButtonTutorial;

    public Transform mapButtonTutorialDone;

    public Transform map;

    public Transform continent2;

    public Transform continent3;

    public Transform continent4;

    public Transform mapButtons;

    public Transform mapAxe;

    /// <summary>
    /// Cached from mapAxe in OwnAwake; null when mapAxe is unassigned.
    /// </summary>
    internal Animation mapAxeAnim;

    public ButtonController mapUpgradeButton;
    public ButtonController mapEndlessButton;
    public ButtonController mapBackButton;
    public ButtonController mapSettingsButton;
    public ButtonController mapAchievementButton;
    public ButtonController mapScoreButton;
    public Transform endlessWindow;
    public TextMesh endlessNotifText;
    public Transform upgradeWindow;
    public TextMesh upgradeWindowTitle;
    public Transform upgradeTabUnits;
    public Transform upgradeTabActions;
    public Transform upgradeTabActionsBehind;
    public Transform upgradeTabUnitsBehind;
    public Transform upgradeArrow;
    public TextMesh upgradeLeafAmount;
    public TextMesh upgradeAcornAmount;
    public Transform upgradeDetailsPortraitContainer;
    public TextMesh upgradeDetailsUpgradeCost;
    public ButtonController upgradeButtonController;
    public TextMesh upgradeDetailsLevel;
    public TextMesh upgradeLevelText;
    public TextMesh upgradeDetailsDmg;
    public TextMesh upgradeDetailsHp;
    public TextMesh upgradeNextHp;
    public TextMesh upgradeNextDmg;
    public TextMesh upgradeDetailsTitle;
    public TextMesh upgradeDetailsText;
    public TextMesh upgradeDetailsSpecialTitle;
    public TextMesh upgradeDetailsSpecialText;
    public ButtonController upgradeResetButton;
    public TextMesh upgradeResetAmount;
    public Transform tooltipStartHere;
    public Transform tooltipContinueHere;
    public Transform tooltipUpgrade;
    public Transform tooltipPath;
    public TextMesh toolTipAnimal;
    public TextMesh toolTipItem;
    public ButtonController upgradeUnlockButton;
    public Transform upgradeButtonMax;
    public Transform upgradeButtonUnlock;
    public ButtonController windowBuyAcorn;
    public ButtonController windowBuyAcornCancel;
    public ButtonController upgradeDone;
    public ButtonController upgradeResetConfirm;
    public ButtonController upgradeResetBuy;
    public ButtonController upgradeResetCancel;
    public TextMesh upgradeResetText;
    public ButtonController sUnitBuyButton;
    public Renderer upgradeBG;
    public ButtonController dailyWindowButton;
    public Transform notifAmount;
    public Transform sWindow;
    public ButtonController[] sTabsControllers;
    public TextMesh sAAmount;
    public Transform sCategory;
    public Camera sCamera;
    public ButtonController mapShopButton;
    public TextMesh sConfirmText;
    public ButtonController sConfirmBuy;
    public ButtonController sConfirmCancel;
    public ButtonController sConfirmBuyAcorn;
    public Transform sInventory;
    public Transform[] sInventoryIcons;
    public TextMesh[] sInventoryAmounts;
    public ButtonController sFailedRetry;
    public TextMesh sFailedText;
    public TextMesh sWaitText;
    public ButtonController sWaitCancel;
    public Transform saleButtonIcon;
    public Transform saleIcon;
    public ButtonController sDoneButton;
    public ButtonController popUpButton;
    public ButtonController popUpCloseButton;
    public ButtonController popUpFeedback;
    public TextMesh rateText;
    public ButtonController[] rateStars;
    public ButtonController rateSubmitYes;
    public ButtonController rateSubmitNo;
    public ButtonController buyUnlockMapButton;
    public ButtonController buyUnlockMapItem;
    public ButtonController buyUnlockMapItemClose;
    public TextMesh tutorialText;
    public ButtonController tutorialContinue;
    public ButtonController tutorialRestart;
    public Camera aCamera;
    public TextMesh comingSoonText;
    public Transform AdsConfirmWindow;

    public Material unitMaterial;

    public Material unitMaterialRed;

    public Material unitMaterialGreen;

    public Material unitMaterialBlue;

    public Material unitMaterialOrange;

    public Material[] unitMaterialFade;

    public Transform topBar;
    public Transform bottomBar;
    public Transform unitButtonEmpty;
    public Transform unitButtonBlank;
    /// <summary>
    /// OwnStart copies this into GuiManager.instance.unitButtonList at index 0; the unit buttons
    /// that follow fill indexes 1 to 10.
    /// </summary>
    public Transform unitButtonPlayer;
    public Transform unitButtonApe;
    public Transform unitButtonGorilla;
    public Transform unitButtonTiger;
    /// <summary>
    /// Cobra goes to unitButtonList index 5 and crocodile to index 4, the reverse of the order in
    /// which they are declared here.
    /// </summary>
    public Transform unitButtonCobra;
    public Transform unitButtonCrocodile;
    public Transform unitButtonPanda;
    public Transform unitButtonKangaroo;
    public Transform unitButtonLion;
    public Transform unitButtonDeer;
    public Transform unitButtonRhino;
    /// <summary>
    /// The eight action buttons fill GuiManager.instance.actionButtonList indexes 0 to 7 in the
    /// order they are declared here.
    /// </summary>
    public Transform actionButtonCoconutBoost;
    public Transform actionButtonCoconuts;
    public Transform actionButtonInstantBanana;
    public Transform actionButtonPlayerBig;
    public Transform actionButtonBambooSticks;
    public Transform actionButtonBeeHive;
    public Transform actionButtonBeaver;
    public Transform actionButtonFish;
    public Transform lockedIcon;
    /// <summary>
    /// OwnStart registers each unit and action prefab below in prefabTable under a fixed integer
    /// key, so code that uses the table looks them up by key, not by field.
    /// </summary>
    public Transform ape;
    public Transform apeCoconut;
    public Transform apeStick;
    public Transform gorilla;
    public Transform tiger;
    public Transform cobra;
    public Transform crocodile;
    public Transform panda;
    public Transform kangaroo;
    public Transform lion;
    public Transform deer;
    public Transform rhino;
    public Transform bambooSticks;
    public Transform coconuts;
    public Transform instantBanana;
    public Transform beeHive;
    public Transform beaver;
    public Transform fish;
    /// <summary>
    /// Registered under key 31 in both map and select scenes, and also under key 19 in the select
    /// scene, so there both keys return this same Transform.
    /// </summary>
    public Transform coconut;
    public Transform smallShadow;

    public TextMesh tooltipObjective;

    public TextMesh tooltipText;

    public Transform tooltipWindow;

    public Transform tooltipWindowMesh;

    public Transform tooltipFade;

    public ButtonController tooltipButtonController;

    public Transform tooltipHead;

    public Transform tooltipCap;

    public Transform tooltipArrow;

    public Transform tooltipArrowMesh;

    public Transform tooltipArrowWhiteMesh;

    public Transform tooltipHandGesture;

    public Transform tooltipRight;

    public Transform tooltipLeft;

    public Transform tooltipNotifRight;

    public Transform tooltipNotifLeft;

    public Transform tooltipTrunkRight;

    public Transform tooltipTrunkLeft;

    public Transform tooltipFightRight;

    public Transform tooltipFightLeft;

    /// <summary>
    /// Keys in iconTable can also appear in prefabTable: 29 maps to iconAcorn here and to acorn in
    /// prefabTable. The two dictionaries are separate, so the keys do not collide.
    /// </summary>
    public Transform iconAcorn;

    public Transform iconMelon;

    public Transform iconPepper;

    public Transform iconMagnet;

    public Transform iconTimeTrick;

    public Transform iconBurger;

    public Transform iconMushroom;

    public Material ropeMaterialFade;

    public Material mainSpritesOpaqueMaterial;

    public Transform selectWindow;

    public Transform acornLarge;

    public Transform fadeTimer;

    public ButtonController pauseButton;

    public TextMesh pauseWindowTitle;

    public Transform levelTimer;

    public Transform timerIcon;

    public Transform playerHpBar;

    public Transform endlessTimer;

    public Transform levelContinueBar;

    public Transform unlockWindow;

    public Transform pauseWindow;

    public Transform cameraButton;

    public Transform backButton;

    public Transform enemyTooltip;

    public Transform trash;
    public Transform player;
    public Transform playerBig;
    public ButtonController consumeMelonButton;
    public ButtonController consumeMushroomButton;
    /// <summary>
    /// This and the acorn, meat, drop, bullet, spit and dynamite prefabs are added to prefabTable
    /// only in the select scene, not in the map scene.
    /// </summary>
    public Transform banana;
    public Transform meat;
    public Transform meatBig;
    public Transform acorn;
    public Transform dropMelon;
    public Transform dropPepper;
    public Transform dropMagnet;
    public Transform dropTimeTrick;
    public Transform dropBigBurger;
    public Transform dropSmallBurger;
    public Transform dropMushroom;
    public Transform dropLeaf;
    public Transform hpBar;
    /// <summary>
    /// The jack prefabs from here down to jackBigTruck are registered in prefabTable in both the
    /// map and select scenes.
    /// </summary>
    public Transform jackAxe;
    public Transform jackSaw;
    public Transform jackAxeHelmet;
    public Transform jackSawHelmet;
    public Transform jackChainsaw;
    public Transform jackMedic;
    public Transform jackRifle;
    public Transform jackBoss;
    public Transform jackBigAxe;
    public Transform jackTruck;
    public Transform jackRunner;
    public Transform jackParachute;
    public Transform jackDynamite;
    public Transform jackGun;
    public Transform jackNinja;
    public Transform jackBigTruck;
    public Transform stunEffect;
    public Transform dotEffect;
    public Transform bullet;
    public Transform bulletGun;
    public Transform cobraSpit;
    public Transform dynamite;
    public Animation finalWave;
    public Animation manyApproaching;
    public Animation finishIt;
    public Animation watchOut;
    public TreeController tree;
    public TreeController homeTree;
    public Transform cage;
    public Transform bag;
    public Transform lumberTruck;
    public Transform playerGround;
    public Transform ropeGround;
    public RopeController rope;
    public Transform stopSign;
    public Transform grassLine;
    public Transform background;
    public Transform victoryWindow;
    public Transform defeatWindow;
    public TextMesh jacksWhackedAmountText;
    public TextMesh treesSavedAmountText;
    public TextMesh collectedAmountText;
    public TextMesh timeTitleText;
    public TextMesh timeAmountText;
    public TextMesh acornAwardText;
    public ButtonController gameOverContinue;
    public ButtonController gameOverReplay;
    public ButtonController facebookBrag;
    public Transform unitSlotMesh;
    public Transform endlessButtonMesh;
    public Transform factoryBigMesh;
    public ButtonController foodField;
    public ButtonController victoryButton;
    public ButtonController inventoryButton;
    public Transform inventorySlider;
    public ButtonController inventoryMelonButton;
    public ButtonController inventoryMushroomButton;
    public ButtonController buySlotButton;
    public ButtonController buyUnitSlotItem;
    public ButtonController buyActionSlotItem;
    public Transform ItemSlide;
    public Transform x3;
    public ButtonController powerupNext;

    // Methods
    public void Awake()
    {
        // Unity calls Awake before any Start, so the instance and the cached components are in
        // place before OwnStart fills the tables.
        this.OwnAwake();
    }

    private void OwnAwake()
    {
        // The most recent PrefabManager to run Awake replaces any earlier one, with no check for
        // duplicates.
        instance = this;
        // Clearing lets OwnStart use Dictionary.Add, which throws on a key that is already
        // present, even when this component's Awake runs again.
        this.prefabTable.Clear();
        // Each cache is guarded, so a scene that leaves a reference unassigned keeps the cached
        // field null instead of throwing.
        if (fontTitle != null)
            this.fontTitleRenderer = fontTitle.GetComponent<Renderer>();
        if (fontBold != null)
            this.fontBoldRenderer = fontBold.GetComponent<Renderer>();
        if (fontNormal != null)
            this.fontNormalRenderer = fontNormal.GetComponent<Renderer>();
        if (fontArial != null)
            this.fontArialRenderer = fontArial.GetComponent<Renderer>();
        if (this.mapAxe != null)
            this.mapAxeAnim = this.mapAxe.GetComponent<Animation>();
        if (mapMenuTopBar != null)
            mapMenuTopBarAnim = mapMenuTopBar.GetComponent<Animation>();
        if (mapMenuBottomBar != null)
            mapMenuBottomBarAnim = mapMenuBottomBar.GetComponent<Animation>();

    }

    public void Start()
    {
        this.OwnStart();
    }

    private void OwnStart()
    {
        // In every other scene no registration happens: prefabTable stays empty after the clear in
        // Awake, and GuiManager's lists are left untouched.
        if (GameManager.instance.gameScene==gameScenes.mapMenu || GameManager.instance.gameScene==gameScenes.selectMenu)
        {
            // GameManager.instance and GuiManager.instance must already be assigned.
            // unitButtonList needs at least 11 slots and actionButtonList at least 8, or these
            // index assignments throw.
            GuiManager.instance.unitButtonList[0] = this.unitButtonPlayer;
            GuiManager.instance.unitButtonList[1] = this.unitButtonApe;
            GuiManager.instance.unitButtonList[2] = this.unitButtonGorilla;
            GuiManager.instance.unitButtonList[3] = this.unitButtonTiger;
            GuiManager.instance.unitButtonList[4] = this.unitButtonCrocodile;
            GuiManager.instance.unitButtonList[5] = this.unitButtonCobra;
            GuiManager.instance.unitButtonList[6] = this.unitButtonPanda;
            GuiManager.instance.unitButtonList[7] = this.unitButtonKangaroo;
            GuiManager.instance.unitButtonList[8] = this.unitButtonLion;
            GuiManager.instance.unitButtonList[9] = this.unitButtonDeer;
            GuiManager.instance.unitButtonList[10] = this.unitButtonRhino;
            GuiManager.instance.actionButtonList[0] = this.actionButtonCoconutBoost;
            GuiManager.instance.actionButtonList[1] = this.actionButtonCoconuts;
            GuiManager.instance.actionButtonList[2] = this.actionButtonInstantBanana;
            GuiManager.instance.actionButtonList[3] = this.actionButtonPlayerBig;
            GuiManager.instance.actionButtonList[4] = this.actionButtonBambooSticks;
            GuiManager.instance.actionButtonList[5] = this.actionButtonBeeHive;
            GuiManager.instance.actionButtonList[6] = this.actionButtonBeaver;
            GuiManager.instance.actionButtonList[7] = this.actionButtonFish;
            // Add throws ArgumentException on a repeated key, so each key may appear only once per
            // table while values may repeat. For example, coconut sits under both 31 and 19.
            this.prefabTable.Add(33, this.player);
            this.prefabTable.Add(14, this.ape);
            this.prefabTable.Add(18, this.apeCoconut);
            this.prefabTable.Add(15, this.apeStick);
            this.prefabTable.Add(1, this.gorilla);
            this.prefabTable.Add(2, this.tiger);
            this.prefabTable.Add(3, this.cobra);
            this.prefabTable.Add(5, this.crocodile);
            this.prefabTable.Add(21, this.panda);
            this.prefabTable.Add(23, this.kangaroo);
            this.prefabTable.Add(25, this.lion);
            this.prefabTable.Add(26, this.deer);
            this.prefabTable.Add(24, this.rhino);
            this.prefabTable.Add(31, this.coconut);
            this.prefabTable.Add(17, this.coconuts);
            this.prefabTable.Add(40, this.instantBanana);
            this.prefabTable.Add(39, this.playerBig);
            this.prefabTable.Add(16, this.bambooSticks);
            this.prefabTable.Add(20, this.beeHive);
            this.prefabTable.Add(36, this.beaver);
            this.prefabTable.Add(22, this.fish);
            this.prefabTable.Add(0, this.jackAxe);
            this.prefabTable.Add(7, this.jackSaw);
            this.prefabTable.Add(34, this.jackAxeHelmet);
            this.prefabTable.Add(35, this.jackSawHelmet);
            this.prefabTable.Add(8, this.jackChainsaw);
            this.prefabTable.Add(9, this.jackMedic);
            this.prefabTable.Add(10, this.jackRifle);
            this.prefabTable.Add(12, this.jackBoss);
            this.prefabTable.Add(13, this.jackBigAxe);
            this.prefabTable.Add(27, this.jackTruck);
            this.prefabTable.Add(37, this.jackRunner);
            this.prefabTable.Add(38, this.jackParachute);
            this.prefabTable.Add(42, this.jackDynamite);
            this.prefabTable.Add(43, this.jackGun);
            this.prefabTable.Add(45, this.jackNinja);
            this.prefabTable.Add(49, this.jackBigTruck);
            // iconTable is not cleared in Awake, so its eight entries rely on the table being
            // empty when this runs.
            this.iconTable.Add(68, this.iconLeaf);
            this.iconTable.Add(29, this.iconAcorn);
            this.iconTable.Add(50, this.iconMelon);
            this.iconTable.Add(54, this.iconPepper);
            this.iconTable.Add(67, this.iconMagnet);
            this.iconTable.Add(53, this.iconTimeTrick);
            this.iconTable.Add(52, this.iconBurger);
            this.iconTable.Add(51, this.iconMushroom);
            // The select scene adds 17 entries on top of the 37 shared ones, and none of the added
            // keys matches a shared key.
            if (GameManager.instance.gameScene==gameScenes.selectMenu)
            {
                this.prefabTable.Add(29, this.acorn);
                this.prefabTable.Add(6, this.banana);
                this.prefabTable.Add(28, this.meat);
                this.prefabTable.Add(30, this.meatBig);
                this.prefabTable.Add(50, this.dropMelon);
                this.prefabTable.Add(54, this.dropPepper);
                this.prefabTable.Add(67, this.dropMagnet);
                this.prefabTable.Add(53, this.dropTimeTrick);
                this.prefabTable.Add(52, this.dropBigBurger);
                this.prefabTable.Add(66, this.dropSmallBurger);
                this.prefabTable.Add(51, this.dropMushroom);
                this.prefabTable.Add(68, this.dropLeaf);
                this.prefabTable.Add(11, this.bullet);
                this.prefabTable.Add(44, this.bulletGun);
                this.prefabTable.Add(19, this.coconut);
                this.prefabTable.Add(4, this.cobraSpit);
                this.prefabTable.Add(41, this.dynamite);
            }
        }
    }

    /// <summary>
    /// Parks an object instead of destroying it at once. With worldPositionStays false it keeps its
    /// local position, rotation and scale, now relative to trashBin, and it is deactivated. Without
    /// a trashBin the item is left as it was and stays active.
    /// </summary>
    internal void Trash(Transform item)
    {
        if (trashBin != null)
        {
            item.SetParent(this.trashBin, false); // set trash bin as parent
            item.gameObject.SetActive(false);
        }
    } // Trash

    /// <summary>
    /// Destroys every child that trashBin has when the call starts, including those parked through
    /// Trash.
    /// </summary>
    internal void EmptyTrash()
    {
        if (trashBin != null)
        {
            // Children are first copied into trashList, so the destroy loop does not run while the
            // transform hierarchy is being enumerated.
            foreach (Transform t in trashBin)
            {
                trashList.Add(t);
            }
            // Walks the list from the last entry to the first. Unity's Destroy takes effect at the
            // end of the current frame, so the children stay under trashBin until then.
            for (int i = (trashList.Count - 1); i >= 0; i--)
            {
                Destroy(trashList[i].gameObject);
            }
            // Clearing drops the references to the destroyed objects, so the next call starts from
            // an empty list.
            trashList.Clear();
        }
    } // EmptyTrash

    /// <summary>
    /// Maps integer ids to prefab Transforms. It is filled by OwnStart only in the map and select
    /// scenes and is emptied in every Awake.
    /// </summary>
    internal Dictionary<int, Transform> prefabTable = new Dictionary<int, Transform>();
    /// <summary>
    /// Maps integer ids to icon Transforms; its eight entries are added only in the map and select
    /// scenes.
    /// </summary>
    internal Dictionary<int, Transform> iconTable = new Dictionary<int, Transform>();
    /// <summary>
    /// Scratch list used only inside EmptyTrash; it is empty between calls.
    /// </summary>
    private List<Transform> trashList = new List<Transform>();
    public String title1 = "GLOBAL";
    public String title2 = "MAIN MENU";
    public String title3 = "MAP MENU";
    public String title4 = "MAP MENU & LEVEL";
    public String title5 = "LEVEL";
}
