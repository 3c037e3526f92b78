public partial class GuiManager : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Static handle to the most recently awakened GuiManager; OwnAwake assigns it, and the shown
	/// code never clears it.
	/// </summary>
	internal static GuiManager instance;

	private NpcController npcController;
	private CollectController collectController;

	/// <summary>
	/// Layer indices are used as bit shifts (1 &lt;&lt; layer) to build raycast masks, so each must
	/// be a Unity layer number from 0 to 31.
	/// </summary>
	public int buttonLayer = GameManager.layerButtons;
	/// <summary>
	/// Layer searched with the world camera when a press in a running level misses every UI
	/// collider; hits on it go to the collect controllers.
	/// </summary>
	private int collectLayer = 12;
	public int oldButtonLayer = 25;
	/// <summary>
	/// A press on a collider in this layer drags the hit object itself. It is only part of the mask
	/// in the map scene while no overlay window is open.
	/// </summary>
	public int dragLayer = 27;
	public int oldDragLayer = 27;
	/// <summary>
	/// A press on a collider in this layer does two things: it remembers the collider's button, and
	/// it starts dragging sDragTransform instead of the hit object. The button only fires if the
	/// release stays close to the press.
	/// </summary>
	public int sLayer = 28;

	/// <summary>
	/// Width, height and borders are in world units of touchCamera, measured from its centre, and
	/// are filled in by OwnAwake.
	/// </summary>
	public float sWidth;
	private float sHeight;
	private float sRatio;
	private float borderLeft;
	private float borderRight;
	private float borderTop;
	private float borderBottom;
	private float levelTime;

	/// <summary>
	/// Rebuilt at the start of every input frame from the current scene and open windows, so values
	/// assigned elsewhere last at most one frame.
	/// </summary>
	internal UnityEngine.LayerMask touchLayerMask;
	private readonly float windowSpeed = 30f;
	internal bool unitSelectInterface = true;
	internal bool actionSelectInterface = true;

	private System.TimeSpan endlessTimeSpan = new System.TimeSpan(0, 0, 0);

	/// <summary>
	/// Horizontal scroll range for DragS: dragPos.x settles between -sDragLimitX and 0, and the
	/// panel may overshoot by 0.6 while being dragged.
	/// </summary>
	internal float sDragLimitX;

	internal float aDragLimitY;
	/// <summary>
	/// Offset from the press point to the dragged transform, captured on press and added to every
	/// later pointer position, so the object keeps its grip point instead of jumping its centre
	/// under the pointer.
	/// </summary>
	internal UnityEngine.Vector3 dragOffset;
	private float oldTimeScale = 1.0f;
	/// <summary>
	/// Half-extents the map may move from the origin. OwnAwake shrinks them by the camera offsets.
	/// For example, at 16:9 with orthographicSize 5.8, cameraHOffset is 2.811 and cameraVOffset is
	/// 0.8, giving limits of about (2.689, 2.2).
	/// </summary>
	private UnityEngine.Vector2 mapDragLimit = new UnityEngine.Vector2(5.5f, 3f);

	private int selectedUnitsMax = 4;
	private int selectedActionsMax = 2;
	public UnityEngine.Transform sDragTransform;

	/// <summary>
	/// True from a press on a drag or s-layer collider until release; while true, the input loops
	/// overwrite dragPos every frame.
	/// </summary>
	internal bool drag;
	/// <summary>
	/// Target position that the drag coroutines ease dragTransform toward; the input loops write it
	/// and the coroutines only read or pull it back into range.
	/// </summary>
	internal UnityEngine.Vector3 dragPos;
	public UnityEngine.Camera touchCamera;
	private UnityEngine.Camera oldTouchCamera;
	private UnityEngine.Vector3 touchPos;
	private int playerTouchTime;

	internal bool tooltipShowing;

	private float level100Amount;
	private float level75Amount;
	private float level50Amount;
	private float level25Amount;

	internal UnityEngine.Transform[] unitButtonList = new UnityEngine.Transform[11];

	internal UnityEngine.Transform[] actionButtonList = new UnityEngine.Transform[8];
	private System.Collections.Generic.List<UnityEngine.Transform> upgradeSelectButtonList = new System.Collections.Generic.List<UnityEngine.Transform>();

	private System.Collections.Generic.Dictionary<int, UnityEngine.Transform> activeUnitButtonTable = new System.Collections.Generic.Dictionary<int, UnityEngine.Transform>();
	private System.Collections.Generic.Dictionary<int, UnityEngine.Transform> activeActionButtonTable = new System.Collections.Generic.Dictionary<int, UnityEngine.Transform>();

	/// <summary>
	/// Walked by UnitButtonCheck to enable or disable each selected unit button against the current
	/// food amount.
	/// </summary>
	internal System.Collections.Generic.Dictionary<int, ButtonController> selectedUnitButtonTable = new System.Collections.Generic.Dictionary<int, ButtonController>();
	internal System.Collections.Generic.Dictionary<int, ButtonController> selectedActionButtonTable = new System.Collections.Generic.Dictionary<int, ButtonController>();
	/// <summary>
	/// Maps a collider's transform to its button; a press on a collider whose transform is not
	/// registered here hits nothing but still blocks the fall-through actions.
	/// </summary>
	internal System.Collections.Generic.Dictionary<UnityEngine.Transform, ButtonController> buttonList = new System.Collections.Generic.Dictionary<UnityEngine.Transform, ButtonController>();
	internal System.Collections.Generic.List<ButtonController> sItemList = new System.Collections.Generic.List<ButtonController>();
	private System.Collections.Generic.List<int> buttonLevelsAdded = new System.Collections.Generic.List<int>();

	internal static readonly int[] buttonUseHighlight = new int[] {
		13,
		27,
		23,
		5,
		4,
		18,
		15,
		16,
		14,
		26,
		22,
		28,
		33,
		12,
		21,
		20,
		29,
		31,
		30,
		25,
		24,
		41,
		42,
		35,
		36,
		37,
		38,
		48,
		50,
		60,
		61,
		59,
		58,
		62,
		65,
		66,
		67,
		68,
		69,
		70,
		71,
		72,
		73,
		74,
		75,
		76,
		77,
		78,
		79,
		80,
		54,
		81,
		64,
		82,
		83,
		85,
		86,
		87,
		88,
		90,
		93,
		95,
		96,
		97,
		104,
		103,
		106,
		107,
		111,
		112,
		113,
		120,
		122,
		123,
		124,
		51,
		125,
		126,
		116,
		127,
		130,
		131,
		132,
		133,
		134,
		136,
		137
	};

	public UnityEngine.Transform dragTransform;
	internal UnityEngine.Transform settingsWindow;
	internal UnityEngine.Transform tooltipUpgrade;
	internal UnityEngine.Transform tooltipPath;
	internal UnityEngine.Transform bottomBarContainer;
	internal UnityEngine.Transform topBarContainer;


	internal UnityEngine.Transform sCatTransform;
	private UnityEngine.Transform continentUnlockButtons;
	private UnityEngine.Transform upgradeSelectButton;

	internal UnityEngine.Transform tempPortrait;
	internal UnityEngine.Animation tempPortraitAnim;
	private UnityEngine.Transform tempPortrait2;
	private UnityEngine.Transform tempPortrait3;
	private UnityEngine.Transform upgradeDetailsPortrait;

	private UnityEngine.Transform selectTopBar;
	private UnityEngine.Transform selectBottomBar;
	private UnityEngine.Transform unitSelectWindow;
	private UnityEngine.Transform unitSelectBar;
	private UnityEngine.Transform unitSelectedButtons;

	private UnityEngine.Transform actionSelectWindow;
	private UnityEngine.Transform actionSelectBar;
	private UnityEngine.Transform actionSelectedButtons;

	internal UnityEngine.Transform selectContinueButton;
	internal UnityEngine.Transform selectBackButton;
	internal UnityEngine.TextMesh tooltipObjective;

	private UnityEngine.Transform unitBar;
	private UnityEngine.Transform actionBar;

	private UnityEngine.TextMesh endlessTimerText;

	internal UnityEngine.Transform playerHpBar;

	private UnityEngine.Transform timer;
	private UnityEngine.Transform levelTimer;

	private UnityEngine.Animation levelTimerAnim;

	private UnityEngine.Transform endlessTimer;

	private UnityEngine.Transform pauseWindow;

	private UnityEngine.Transform levelTopBar;
	private UnityEngine.Transform levelBottomBar;
	private UnityEngine.Animation levelTopBarAnim;
	private UnityEngine.Animation levelBottomBarAnim;
	internal UnityEngine.Transform unlockWindow;
	internal UnityEngine.Transform levelContinueBar;

	internal bool skipAwardDisplay;

	private ButtonController foodButton;
	private UnityEngine.GameObject unlockArrow;

	private ButtonController levelPauseButton;

	/// <summary>
	/// Colour components are in Unity's 0 to 1 range; where no alpha is given it defaults to 1.
	/// </summary>
	internal static readonly UnityEngine.Color colorWhite = new UnityEngine.Color(1f, 1f, 1f);
	internal static readonly UnityEngine.Color colorBlack = new UnityEngine.Color(0f, 0f, 0f);
	internal static readonly UnityEngine.Color colorBrownDark = new UnityEngine.Color(0.14f, 0.06f, 0f);
	internal static readonly UnityEngine.Color colorBrown = new UnityEngine.Color(0.24f, 0.13f, 0.06f);
	internal static readonly UnityEngine.Color colorBrownLight = new UnityEngine.Color(0.3f, 0.11f, 0.09f);
	internal static readonly UnityEngine.Color colorYellow = new UnityEngine.Color(1f, 0.95f, 0.6f);
	internal static readonly UnityEngine.Color colorYellowStrong = new UnityEngine.Color(1f, 0.9f, 0.24f);
	internal static readonly UnityEngine.Color colorYellowDark = new UnityEngine.Color(0.89f, 0.75f, 0.38f);
	internal static readonly UnityEngine.Color colorMilk = new UnityEngine.Color(0.99f, 0.95f, 0.85f);
	internal static readonly UnityEngine.Color colorMilkDark = new UnityEngine.Color(0.78f, 0.73f, 0.58f);
	internal static readonly UnityEngine.Color colorRed = new UnityEngine.Color(1f, 0.25f, 0.2f);
	internal static readonly UnityEngine.Color colorRedDark = new UnityEngine.Color(0.7f, 0f, 0f);
	internal static readonly UnityEngine.Color colorGreen = new UnityEngine.Color(0.35f, 0.9f, 0f);
	internal static readonly UnityEngine.Color colorGreenLight = new UnityEngine.Color(0.9f, 1f, 0.59f);
	internal static readonly UnityEngine.Color colorGreenDark = new UnityEngine.Color(0f, 0.2f, 0f);
	internal static readonly UnityEngine.Color colorGrey = new UnityEngine.Color(0.8f, 0.8f, 0.8f);
	internal static readonly UnityEngine.Color colorSelectButtonLock = new UnityEngine.Color(0.11f, 0.09f, 0.08f);
	internal static readonly UnityEngine.Color colorNormal = new UnityEngine.Color(0.5f, 0.5f, 0.5f, 1f);
	internal static readonly UnityEngine.Color colorUnit = new UnityEngine.Color(0f, 0.47f, 0.22f);
	internal static readonly UnityEngine.Color colorAction = new UnityEngine.Color(0f, 0.44f, 0.5f);
	internal static readonly UnityEngine.Color colorEnemy = new UnityEngine.Color(0.56f, 0.05f, 0.05f);
	internal static readonly UnityEngine.Color colorEpic = new UnityEngine.Color(0.46f, 0f, 0.71f);
	internal static readonly UnityEngine.Color colorUnitLight = new UnityEngine.Color(0.01f, 0.69f, 0.32f);
	internal static readonly UnityEngine.Color colorActionLight = new UnityEngine.Color(0f, 0.59f, 0.71f);
	internal static readonly UnityEngine.Color colorEpicLight = new UnityEngine.Color(0.74f, 0.28f, 1f);

	/// <summary>
	/// How far the current view extends past a baseline of half-height 5 and half-width 7.5 world
	/// units; OwnAwake computes both and uses them to shrink mapDragLimit.
	/// </summary>
	internal float cameraHOffset;
	internal float cameraVOffset;
	private UnityEngine.Vector2 selectBackButtonPos;
	private UnityEngine.Vector2 selectContinueButtonPos;
	private UnityEngine.Vector2 topBarPos;
	private UnityEngine.Vector3 bottomBarPos;
	/// <summary>
	/// Inset from the screen edge for the select and action bars, applied twice (0.1 units) in
	/// OwnAwake.
	/// </summary>
	private readonly float buttonMargin = 0.05f;
	private UnityEngine.Vector2 selectBarPos;
	private UnityEngine.Vector2 actionBarPos;
	private readonly float selectButtonMarginX = 1.85f;
	private readonly float selectButtonMarginY = 1.32f;
	private UnityEngine.Vector2 selectWindowStartPos;
	private UnityEngine.Vector2 playerHpBarPos;
	private UnityEngine.Vector2 pauseButtonPos;
	private UnityEngine.Vector2 timerPos = new UnityEngine.Vector2(0f, 0.34f);

	private UnityEngine.Vector2 cameraButtonPos = new UnityEngine.Vector2(0f, -0.2f);

	private System.Collections.ArrayList animationStates = new System.Collections.ArrayList();
	internal UnityEngine.Vector3 playerScreenPos = new UnityEngine.Vector3(0f, 0f, 0f);
	/// <summary>
	/// Time of the last player input; once it is more than touchIdleMax (3 seconds) old while the
	/// player stands and is not attacking, idleTargetCheck is switched on.
	/// </summary>
	private float touchIdle;
	private float touchIdleMax = 3;

	/// <summary>
	/// Collider under the current press. A release only triggers the button if the release ray hits
	/// this same collider again.
	/// </summary>
	private UnityEngine.Collider buttonCollider;

	private bool showUnlock;
	/// <summary>
	/// Button under the current press, or null; reset on every new press and after every release.
	/// </summary>
	private ButtonController touchController;


	private UnityEngine.Transform lockedSelect;
	private UnityEngine.Transform lockedIcon;

	private bool unitSelectWindowShowing;
	private bool actionSelectWindowShowing;
	private bool selectTopBarShowing;

	internal bool upgradeWindowOpen;
	internal bool sWindowOpen;
	internal bool aWindowOpen;
	internal bool dailyWindowOpen;

	internal bool popUpShowing;
	internal bool popUpClicked;



	private float lastRealTime;

	private bool fadeWasShowing;

	/// <summary>
	/// Press ray, kept until release so the s-layer tap check can compare the release origin with
	/// the press origin.
	/// </summary>
	internal UnityEngine.Ray mouseRayDown;
	private UnityEngine.Ray mouseRayUp;

	private UnityEngine.Transform cameraButton;

	public UnityEngine.Transform thisTransform;

	private UnityEngine.Transform mainMenuButton;

	/// <summary>
	/// Last touch handled in the loop; after the loop DetectTouch uses its position to update
	/// dragPos.
	/// </summary>
	internal UnityEngine.Touch touch;
	private UnityEngine.Ray touchRay;
	private UnityEngine.RaycastHit touchHit;
	/// <summary>
	/// Press and release positions in screen pixels; a drag that moves more than 6 pixels
	/// horizontally cancels the pending s-layer button.
	/// </summary>
	private UnityEngine.Vector2 touchDownPos;
	private UnityEngine.Vector2 touchUpPos;

	internal Procedure backButtonProcedure;
	internal Procedure oldBackButtonProcedure;

	private bool backButtonAllowed = true;

	private UnityEngine.Ray collectRay;
	private UnityEngine.RaycastHit collectHit;
	internal UnityEngine.Animation foodHpBarEffectAnim;

	private float unitSlotOffset;

	private bool survivalTutorial;
	private UnityEngine.Transform itemSlide;

	private bool powerUpAvailable;

	internal UnityEngine.Transform aCategory;

	/// <summary>
	/// Set on every press, key move or touch; no shown code clears it.
	/// </summary>
	internal bool newTouch;

	internal UnityEngine.Transform continueButton;

	internal bool galleryWindowOpen;
	internal bool inviteFriendsWindowOpen;

	internal System.Collections.Generic.List<UnityEngine.Transform> powerUpIcons = new System.Collections.Generic.List<UnityEngine.Transform>();
	private System.Collections.Generic.List<int> inventoryToolTipShow = new System.Collections.Generic.List<int>();
	private System.Collections.Generic.List<UnityEngine.Transform> timerEventIcons = new System.Collections.Generic.List<UnityEngine.Transform>();
	private System.Collections.Generic.List<ButtonController> consumeButtons = new System.Collections.Generic.List<ButtonController>();

	private int[] foodAmountArray = new int[4];
	private int[] oldFoodAmountArray = new int[4];

	private int[] foodLimitAmountArray = new int[4];
	private int[] oldFoodLimitAmountArray = new int[4];
	private float foodLimitHundredPosition = 1.6f;
	private float foodLimitThousandPosition = 1.84f;

	private int[] endlessTimeArray = new int[6];
	private int[] oldEndlessTimeArray = new int[6];

	private int[] jackArray = new int[4];
	private int[] oldJackArray = new int[4];

	internal ShopController shopAcornWindow;
	internal ShopController shopLeafWindow;

	private UnityEngine.Transform[,] foodNumber = new UnityEngine.Transform[4, 10];
	private UnityEngine.Transform[,] foodLimitNumber = new UnityEngine.Transform[4, 10];
	private UnityEngine.Transform[,] endlessNumber = new UnityEngine.Transform[6, 10];
	private UnityEngine.Transform[,] jackNumber = new UnityEngine.Transform[4, 10];

	private float comfortZoneHorizontalSwipe = 150f;
	private float minSwipeDistance = 10f;
	private float maxTapTime = 1f;
	private float maxSwipeTime = 1.5f;

	private float touchDownTime;
	private float touchDownTimer;
	private float touchUpTime;

	private bool couldBeSwipe;
	private bool gotSwipe;
	private float swipeDist;

	/// <summary>
	/// Each gate is checked by both the keyboard arrows and the hold-to-steer mouse path before the
	/// player is moved.
	/// </summary>
	internal bool playerRightAllowed = true;
	internal bool playerLeftAllowed = true;
	internal bool playerStopAllowed = true;
	internal bool playerDirectionAllowed = true;

	/// <summary>
	/// Switches a button only when its state disagrees with affordability, so repeated calls leave
	/// settled buttons alone. Equal food counts as affordable: with a cost of 50, food of 50
	/// activates the button, and food of 49 deactivates it.
	/// </summary>
	internal void UnitButtonCheck()
	{
		foreach (System.Collections.Generic.KeyValuePair<int, ButtonController> pair in this.selectedUnitButtonTable)
		{
			if (!pair.Value.buttonActive && GameManager.instance.foodAmount >= pair.Value.unitCost)
			{
				pair.Value.ActivateButton();
			}
			else if (pair.Value.buttonActive && GameManager.instance.foodAmount < pair.Value.unitCost)
			{
				pair.Value.DeActivateButton();
			}
		}
	}

	public void Awake()
	{
		OwnAwake();
	}

	/// <summary>
	/// Unity calls Awake before any Start, so the screen metrics below exist before OwnStart runs.
	/// </summary>
	private void OwnAwake()
	{
		GuiManager.instance = this;
		// Falls back to this object's own transform and camera when the inspector fields are left
		// empty; touchCamera must end up non-null or the lines below throw.
		if (this.thisTransform == null)
		{
			this.thisTransform = base.transform;
		}
		if (this.touchCamera == null)
		{
			this.touchCamera = this.thisTransform.GetComponent<UnityEngine.Camera>();
		}
		// For example, 1920x1080 gives 1.7778.
		this.sRatio = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
		
		// Screen.height / 64 is integer division before the 0.5 scale, so only 5, 5.5 or 5.8 come
		// out. 600 px gives 9 * 0.5 = 4.5, clamped to 5; 704 px gives 11 * 0.5 = 5.5; 1080 px
		// gives 16 * 0.5 = 8, clamped to 5.8.
		this.touchCamera.orthographicSize = UnityEngine.Mathf.Clamp(UnityEngine.Screen.height / 64 * 0.5f, 5f, 5.8f);
		this.cameraVOffset = this.touchCamera.orthographicSize - 5f;
		this.cameraHOffset = this.touchCamera.orthographicSize * this.sRatio - 7.5f;
		// Full view size in world units: orthographicSize 5.8 gives a height of 11.6 and, at 16:9,
		// a width of about 20.62.
		this.sHeight = this.touchCamera.orthographicSize * 2f;
		this.sWidth = this.sHeight * this.sRatio;
		// Borders are symmetric about the camera centre, so every anchor below is relative to that
		// centre.
		this.borderLeft = -(this.sWidth * 0.5f);
		this.borderRight = this.sWidth * 0.5f;
		this.borderBottom = -(this.sHeight * 0.5f);
		this.borderTop = this.sHeight * 0.5f;
		// Bars are anchored to the top and bottom edges, 5 and 5.02 units inward, so they follow
		// the computed view height.
		this.topBarPos = new UnityEngine.Vector2(0f, this.borderTop - 5f);
		this.bottomBarPos = new UnityEngine.Vector2(0f, this.borderBottom + 5.02f);
		this.selectBackButtonPos = new UnityEngine.Vector2(this.borderLeft + 7.15f, 0.15f);
		this.selectContinueButtonPos = new UnityEngine.Vector2(this.borderRight, 0f);
		// A Vector3 is stored in a Vector2 field, so the z of 0 is dropped.
		this.selectWindowStartPos = new UnityEngine.Vector3(this.borderLeft + 3.56f, 10f, 0f);
		this.selectBarPos = new UnityEngine.Vector2(this.borderLeft + this.buttonMargin * 2f, 0f);
		this.playerHpBarPos = new UnityEngine.Vector2(this.borderLeft + 1.7f, 0.04f);
		this.pauseButtonPos = new UnityEngine.Vector2(this.borderLeft + 0.4f, -0.77f);
		this.actionBarPos = new UnityEngine.Vector2(this.borderRight - this.buttonMargin * 2f, -0.03f);
		// Shrinks the map drag range by how much wider and taller the view is than the baseline,
		// so a larger view gets less travel.
		this.mapDragLimit = new UnityEngine.Vector2(this.mapDragLimit.x - this.cameraHOffset, this.mapDragLimit.y - this.cameraVOffset);
	}

	public void Start()
	{
		OwnStart();
	}

	/// <summary>
	/// The startup scene gets no UI and no input loop. In every other scene the input coroutine
	/// starts after any scene-specific UI setup, including the level scene, which has no case here.
	/// It is started by name, so StopCoroutine("DetectTouch") can end it.
	/// </summary>
	private void OwnStart()
	{
		if (GameManager.instance.gameScene != gameScenes.startup)
		{
			switch (GameManager.instance.gameScene)
			{
			case gameScenes.mainMenu:
				this.MainMenuUI();
				break;
			case gameScenes.mapMenu:
				this.MapMenuUI();
				break;
			case gameScenes.selectMenu:
				this.SelectUI();
				break;
			}
			base.StartCoroutine("DetectTouch");
		}
	}

	/// <summary>
	/// Eases the map toward dragPos each frame by a fraction of deltaTime * 5 (about 0.083 at 60
	/// fps). Only the target is clamped to ±mapDragLimit, so dragPos can run past the edge while
	/// the map stops there. The loop ends when the scene leaves mapMenu.
	/// </summary>
	public System.Collections.IEnumerator DragMap()
	{
		while (GameManager.instance.gameScene == gameScenes.mapMenu)
		{
			// Unity's Vector3 inequality is approximate, so the move stops once the map is within
			// a tiny distance of the target.
			if (this.dragTransform != null && this.dragTransform.position != this.dragPos)
			{
				this.dragTransform.position = UnityEngine.Vector3.Lerp(this.dragTransform.position, new UnityEngine.Vector3(UnityEngine.Mathf.Clamp(this.dragPos.x, -this.mapDragLimit.x, this.mapDragLimit.x), UnityEngine.Mathf.Clamp(this.dragPos.y, -this.mapDragLimit.y, this.mapDragLimit.y), this.dragTransform.position.z), UnityEngine.Time.deltaTime * 5f);
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Horizontal scroller with springback. The panel follows dragPos.x, clamped to [-sDragLimitX -
	/// 0.6, 0.6]. dragPos.x itself is pulled back into [-sDragLimitX, 0] at rate deltaTime * 16.
	/// While dragging, the input loop rewrites dragPos every frame, so the pull-back only takes
	/// hold after release. For example, with sDragLimitX 4 and a drag to x = 1, the panel stops at
	/// 0.6, then dragPos eases to 0 and the panel follows.
	/// </summary>
	public System.Collections.IEnumerator DragS()
	{
		while (GameManager.instance.gameScene == gameScenes.mapMenu)
		{
			if (this.dragTransform != null)
			{
				// The 0.001 tolerance stops endless sub-visible lerp steps once the panel has
				// reached its target.
				if (this.dragTransform.position.x > this.dragPos.x + 0.001f || this.dragTransform.position.x < this.dragPos.x - 0.001f)
				{
					this.dragTransform.position = UnityEngine.Vector3.Lerp(this.dragTransform.position, new UnityEngine.Vector3(UnityEngine.Mathf.Clamp(this.dragPos.x, -this.sDragLimitX - 0.6f, 0.6f), this.dragTransform.position.y, this.dragTransform.position.z), UnityEngine.Time.deltaTime * 7f);
				}
				if (this.dragPos.x < -(this.sDragLimitX + 0.001f))
				{
					this.dragPos = UnityEngine.Vector3.Lerp(this.dragPos, new UnityEngine.Vector3(-this.sDragLimitX, this.dragPos.y, this.dragPos.z), UnityEngine.Time.deltaTime * 16f);
				}
				else if (this.dragPos.x > 0.001f)
				{
					this.dragPos = UnityEngine.Vector3.Lerp(this.dragPos, new UnityEngine.Vector3(0f, this.dragPos.y, this.dragPos.z), UnityEngine.Time.deltaTime * 16f);
				}
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Vertical counterpart of DragS. It eases the panel's y toward dragPos.y clamped between -0.6
	/// and -(aDragLimitY - 0.6). dragPos.y is then eased toward -aDragLimitY when above
	/// -(aDragLimitY - 0.001), otherwise toward 0 when below 0.001.
	/// </summary>
	public System.Collections.IEnumerator DragA()
	{
		while (GameManager.instance.gameScene == gameScenes.mapMenu)
		{
			if (this.dragTransform != null)
			{
				if (this.dragTransform.position.y > this.dragPos.y + 0.001f || this.dragTransform.position.y < this.dragPos.y - 0.001f)
				{
					this.dragTransform.position = UnityEngine.Vector3.Lerp(this.dragTransform.position, new UnityEngine.Vector3(this.dragTransform.position.x, UnityEngine.Mathf.Clamp(this.dragPos.y, -0.6f, -(this.aDragLimitY - 0.6f)), this.dragTransform.position.z), UnityEngine.Time.deltaTime * 7f);
				}
				if (this.dragPos.y > -(this.aDragLimitY - 0.001f))
				{
					this.dragPos = UnityEngine.Vector3.Lerp(this.dragPos, new UnityEngine.Vector3(this.dragPos.x, -this.aDragLimitY, this.dragPos.z), UnityEngine.Time.deltaTime * 16f);
				}
				else if (this.dragPos.y < 0.001f)
				{
					this.dragPos = UnityEngine.Vector3.Lerp(this.dragPos, new UnityEngine.Vector3(this.dragPos.x, 0f, this.dragPos.z), UnityEngine.Time.deltaTime * 16f);
				}
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Input loop that adds arrow-key movement and idle detection on top of the mouse handling. It
	/// clears the press state and waits 0.1 s before the first poll, then runs every frame for as
	/// long as the coroutine lives.
	/// </summary>
	public System.Collections.IEnumerator DetectInput()
	{
		this.touchIdle = UnityEngine.Time.time;
		this.touchController = null;
		this.buttonCollider = null;
		yield return new UnityEngine.WaitForSeconds(0.1f);
		while (true)
		{
			if (GameManager.instance.gameScene == gameScenes.mapMenu)
			{
				if (this.sWindowOpen || this.aWindowOpen || this.dailyWindowOpen || this.galleryWindowOpen || this.inviteFriendsWindowOpen)
				{
					// While an overlay window is open, the map drag layer is left out of the mask
					// so the map cannot move behind it; s-layer panels and buttons stay reachable.
					this.touchLayerMask = 1 << this.sLayer | 1 << this.buttonLayer;
				}
				else
				{
					this.touchLayerMask = 1 << this.dragLayer | 1 << this.buttonLayer;
				}
			}
			else
			{
				this.touchLayerMask = 1 << this.buttonLayer;
				if (GameManager.instance.gameScene == gameScenes.level && GameManager.instance.gameState == gameStates.running && PlayerController.instance != null)
				{
					// Horizontal speed is zeroed before input is read, so speed set in an earlier
					// frame does not carry into this one.
					PlayerController.instance.xSpeed = 0f;
				}
			}
			DetectMouseInput();
			if (GameManager.instance.gameState == gameStates.running && GameManager.instance.gameScene == gameScenes.level && PlayerController.instance.actionState != NpcController.actionStates.dead && PlayerController.instance.movable && PlayerController.instance.groundContact != PlayerController.groundContacts.air)
			{
				// Right is tested first, so holding both arrows moves right.
				if (this.playerRightAllowed && UnityEngine.Input.GetKey("right"))
				{
					this.newTouch = true;
					PlayerController.instance.moveRightProcedure();
					this.touchIdle = UnityEngine.Time.time;
				}
				else if (this.playerLeftAllowed && UnityEngine.Input.GetKey("left"))
				{
					this.newTouch = true;
					PlayerController.instance.moveLeftProcedure();
					this.touchIdle = UnityEngine.Time.time;
				}
				if (PlayerController.instance.actionState == NpcController.actionStates.stand && !PlayerController.instance.attacking)
				{
					if (this.touchIdle + this.touchIdleMax < UnityEngine.Time.time)
					{
						PlayerController.instance.idleTargetCheck = true;
					}
					else
					{
						PlayerController.instance.idleTargetCheck = false;
					}
				}
				else
				{
					PlayerController.instance.idleTargetCheck = false;
				}
			}
			if (this.drag)
			{
				// Places the drag target under the pointer, keeping the grip offset captured on
				// press.
				this.dragPos = this.touchCamera.ScreenToWorldPoint(UnityEngine.Input.mousePosition) + this.dragOffset;
			}
			this.CatchQuit();
			yield return null;
		}
	}

	/// <summary>
	/// Handles press, hold and release for mouse button 0; all three can run in the same frame. The
	/// press and release halves share buttonCollider and touchController, so a release only acts on
	/// the press that began it.
	/// </summary>
	private void DetectMouseInput()
	{
		if (UnityEngine.Input.GetMouseButtonDown(0))
		{
			this.newTouch = true;
			this.mouseRayDown = this.touchCamera.ScreenPointToRay(UnityEngine.Input.mousePosition);
			// Clears the state of any earlier press before the new raycast decides what this one
			// hits.
			this.buttonCollider = null;
			this.touchController = null;
			this.dragTransform = null;
			this.drag = false;
			// The layer of the nearest hit in touchLayerMask decides the case: a button is pressed
			// only if it is active, a drag-layer object is dragged itself, and an s-layer hit
			// remembers its button without pressing it and drags sDragTransform.
			if (UnityEngine.Physics.Raycast(this.mouseRayDown, out this.touchHit, float.PositiveInfinity, this.touchLayerMask))
			{
				if (this.touchHit.collider != null)
				{
					if (this.touchHit.collider.gameObject.layer == this.buttonLayer)
					{
						this.buttonCollider = this.touchHit.collider;
						if (this.buttonList.ContainsKey(this.buttonCollider.transform))
						{
							this.touchController = this.buttonList[this.buttonCollider.transform];
							if (this.touchController != null && this.touchController.buttonActive)
							{
								this.touchController.OnPress();
							}
						}
					}
					else if (this.touchHit.collider.gameObject.layer == this.dragLayer)
					{
						this.dragTransform = this.touchHit.collider.transform;
						this.dragOffset = this.dragTransform.position - this.mouseRayDown.origin;
						this.drag = true;
					}
					else if (this.touchHit.collider.gameObject.layer == this.sLayer)
					{
						this.buttonCollider = this.touchHit.collider;
						if (this.buttonList.ContainsKey(this.buttonCollider.transform))
						{
							this.touchController = this.buttonList[this.buttonCollider.transform];
						}
						this.dragTransform = this.sDragTransform;
						this.dragOffset = this.dragTransform.position - this.mouseRayDown.origin;
						this.drag = true;
					}
				}
			}
			else if (this.buttonCollider == null && GameManager.instance.gameScene == gameScenes.level && GameManager.instance.gameState == gameStates.running)
			{
				this.mouseRayDown = CameraController.instance.thisCamera.ScreenPointToRay(UnityEngine.Input.mousePosition);
				if (UnityEngine.Physics.Raycast(this.mouseRayDown, out this.touchHit, float.PositiveInfinity, 1 << this.collectLayer) && this.touchHit.collider != null && GameManager.instance.collectControllerTable.ContainsKey(this.touchHit.collider.transform))
				{
					GameManager.instance.collectControllerTable[this.touchHit.collider.transform].Collect(true);
				}
			}
		}
		// Hold-to-steer, which applies only while no UI collider is held. The pointer is compared
		// with the player's screen x using a 10-pixel dead zone. With the player at x = 400, a
		// pointer above 410 moves right, a pointer below 390 moves left, and a pointer between
		// them does nothing.
		if (UnityEngine.Input.GetMouseButton(0) && this.buttonCollider == null && GameManager.instance.gameScene == gameScenes.level && GameManager.instance.gameState == gameStates.running && PlayerController.instance != null && PlayerController.instance.actionState != NpcController.actionStates.dead && PlayerController.instance.movable && PlayerController.instance.groundContact != PlayerController.groundContacts.air)
		{
			this.touchIdle = UnityEngine.Time.time;
			this.playerScreenPos = CameraController.instance.thisCamera.WorldToScreenPoint(PlayerController.instance.thisTransform.position);
			if (UnityEngine.Input.mousePosition.x - 10f > this.playerScreenPos.x)
			{
				if (this.playerRightAllowed)
				{
					PlayerController.instance.moveRightProcedure();
				}
			}
			else if (UnityEngine.Input.mousePosition.x + 10f < this.playerScreenPos.x && this.playerLeftAllowed)
			{
				PlayerController.instance.moveLeftProcedure();
			}
		}
		// Release always ends a drag. An active held button is unpressed, then fires only if a
		// fresh ray hits the same collider.
		if (UnityEngine.Input.GetMouseButtonUp(0))
		{
			this.drag = false;
			if (this.buttonCollider != null && this.touchController != null && this.touchController.buttonActive)
			{
				this.touchController.UnPress();
				this.mouseRayUp = this.touchCamera.ScreenPointToRay(UnityEngine.Input.mousePosition);
				if (UnityEngine.Physics.Raycast(this.mouseRayUp, out this.touchHit, float.PositiveInfinity, this.touchLayerMask) && this.touchHit.collider != null && this.touchHit.collider == this.buttonCollider)
				{
					if (this.touchHit.collider.gameObject.layer == this.buttonLayer)
					{
						this.touchController.OnRelease(true);
					}
					else if (this.touchHit.collider.gameObject.layer == this.sLayer && this.mouseRayUp.origin.x > this.mouseRayDown.origin.x - 0.1f && this.mouseRayUp.origin.x < this.mouseRayDown.origin.x + 0.1f && this.mouseRayUp.origin.y > this.mouseRayDown.origin.y - 0.1f && this.mouseRayUp.origin.y < this.mouseRayDown.origin.y + 0.1f)
					{
						this.touchController.OnRelease(true);
					}
				}
			}
			// Cleared after every release, whether or not the button fired.
			this.buttonCollider = null;
			this.touchController = null;
		}
	}

	private void DetectKeyboardInput()
	{
	}

	/// <summary>
	/// Main input loop started by OwnStart. With no touches it uses the mouse path; otherwise it
	/// walks every touch each frame. All touches share one set of press fields, so a Began on a
	/// later touch replaces an earlier touch's pending button or drag.
	/// </summary>
	public System.Collections.IEnumerator DetectTouch()
	{
		this.buttonCollider = null;
		this.touchController = null;
		this.dragTransform = null;
		// Waits 0.1 s after start, with the press state cleared, before the first poll.
		yield return new UnityEngine.WaitForSeconds(0.1f);
		while (true)
		{
			if (GameManager.instance.gameScene == gameScenes.mapMenu)
			{
				if (this.sWindowOpen || this.aWindowOpen || this.dailyWindowOpen || this.galleryWindowOpen || this.inviteFriendsWindowOpen)
				{
					this.touchLayerMask = 1 << this.sLayer | 1 << this.buttonLayer;
				}
				else
				{
					this.touchLayerMask = 1 << this.dragLayer | 1 << this.buttonLayer;
				}
			}
			else
			{
				this.touchLayerMask = 1 << this.buttonLayer;
			}
			// With no active touches, the mouse handler covers both editor and desktop input,
			// including hold-to-steer and collecting.
			if (UnityEngine.Input.touchCount == 0)
			{
				this.DetectMouseInput();
				if (this.drag)
				{
					this.dragPos = this.touchCamera.ScreenToWorldPoint(UnityEngine.Input.mousePosition) + this.dragOffset;
				}
			}
			else
			{
				for (int i = 0; i < UnityEngine.Input.touchCount; i++)
				{
					this.newTouch = true;
					this.touch = UnityEngine.Input.GetTouch(i);
					this.touchRay = this.touchCamera.ScreenPointToRay(this.touch.position);
					switch (this.touch.phase)
					{
					case UnityEngine.TouchPhase.Began:
						this.buttonCollider = null;
						this.touchController = null;
						this.dragTransform = null;
						// Kept in pixels for the 6-pixel swipe test when the touch ends.
						this.touchDownPos = this.touch.position;
						this.drag = false;
						if (UnityEngine.Physics.Raycast(this.touchRay, out this.touchHit, float.PositiveInfinity, this.touchLayerMask))
						{
							if (this.touchHit.collider != null)
							{
								if (this.touchHit.collider.gameObject.layer == this.buttonLayer)
								{
									this.buttonCollider = this.touchHit.collider;
									if (this.buttonList.ContainsKey(this.buttonCollider.transform))
									{
										this.touchController = this.buttonList[this.buttonCollider.transform];
										if (this.touchController != null && this.touchController.buttonActive)
										{
											this.touchController.OnPress();
										}
									}
								}
								else if (this.touchHit.collider.gameObject.layer == this.dragLayer)
								{
									this.dragTransform = this.touchHit.collider.transform;
									this.dragOffset = this.dragTransform.position - this.touchRay.origin;
									this.drag = true;
								}
								else if (this.touchHit.collider.gameObject.layer == this.sLayer)
								{
									this.buttonCollider = this.touchHit.collider;
									if (this.buttonList.ContainsKey(this.buttonCollider.transform))
									{
										this.touchController = this.buttonList[this.buttonCollider.transform];
									}
									this.dragTransform = this.sDragTransform;
									this.dragOffset = this.dragTransform.position - this.touchRay.origin;
									this.drag = true;
								}
							}
						}
						else
						{
							// A touch that hits nothing in the mask leaves no pending button or
							// drag.
							this.buttonCollider = null;
							this.drag = false;
						}
						break;
					case UnityEngine.TouchPhase.Ended:
						this.touchUpPos = this.touch.position;
						if (this.drag)
						{
							// A drag whose finger moved more than 6 pixels horizontally cancels
							// the pending button. Down at x = 300 and up at 310 (10 px) cancels
							// it; up at 304 still taps. This path has no vertical or world-unit
							// check.
							if (UnityEngine.Mathf.Abs(this.touchUpPos.x - this.touchDownPos.x) > 6f)
							{
								this.buttonCollider = null;
								this.touchController = null;
							}
							this.drag = false;
						}
						if (this.buttonCollider != null && this.touchController != null)
						{
							if (this.touchController.buttonActive)
							{
								this.touchController.UnPress();
								// Collider.Raycast tests only this collider, ignoring the mask and
								// anything in front of it, so the tap counts whenever the lifted
								// finger is still over the original button.
								if (this.buttonCollider.Raycast(this.touchRay, out this.touchHit, float.PositiveInfinity))
								{
									this.touchController.OnRelease(true);
								}
							}
							this.buttonCollider = null;
							this.touchController = null;
						}
						break;
					}
				}
				// Uses the last touch handled in the loop, so with several fingers down, the
				// highest-index touch drives dragPos.
				if (this.drag)
				{
					this.dragPos = this.touchCamera.ScreenToWorldPoint(this.touch.position) + this.dragOffset;
				}
			}
			this.CatchQuit();
			yield return null;
		}
	}
}
