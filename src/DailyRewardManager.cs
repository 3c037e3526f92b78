/*
 * Builds a scrolling list of daily reward rows from a fixed table and opens a popup where the
 * current day's rewards can be doubled and then credited to the player. PrepareWindow creates one
 * row per table entry and colours each as claimed, claimable or future by comparing its index with
 * DataManager.dailyRewardIndex. ToggleWindow shows or hides the list and hands GuiManager the
 * container to drag. ToggleClaimWindow(true) copies today's entry into todayRewards/todayAmounts
 * and builds icons whose labels go into todayAmountText. DoubleReward and AcceptItem then work on
 * those three collections, so ToggleClaimWindow(true) must run before either.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyRewardManager : MonoBehaviour {

	/// <summary>
	/// Singleton reference set by the first instance to wake; later instances destroy their own
	/// GameObject instead of replacing it.
	/// </summary>
	internal static DailyRewardManager instance;

	public Transform window;
	public Renderer title;
	public Transform itemContainer;
	public Transform claimWindow;
	public ButtonController doubleFreeButton;
	public ButtonController doublePayButton;
	public ButtonController claimAcceptButton;
	public Transform claimItemContainer;
	public ButtonController closeButton;
	public ButtonController dailyItem;
	public Transform giftBoxMesh;

	/// <summary>
	/// Acorn price of the paid double, recomputed by SetDoubleCost each time the claim popup fills;
	/// 20 is only the starting value.
	/// </summary>
	int doubleCost = 20;
	/// <summary>
	/// Parallel to todayAmounts: index i holds the object type whose count is todayAmounts[i]. Both
	/// are copies of a rewardData entry, so doubling them leaves the static table untouched.
	/// </summary>
	int[] todayRewards;
	int[] todayAmounts;
	public TextMesh acornAmount;
	public TextMesh leafAmount;
	/// <summary>
	/// Amount labels made by ToggleClaimWindow, added in the order the icons are shown, so
	/// GiveDoubleAmounts and DoubleReward can update and animate them.
	/// </summary>
	List<TextMesh> todayAmountText = new List<TextMesh>();

	/// <summary>
	/// One entry per day, 30 in all, indexed by DataManager.dailyRewardIndex. In each entry
	/// "reward" lists objectTypes values and "amount" gives the count at the same position; both
	/// arrays have four elements in every entry.
	/// </summary>
	internal static readonly Dictionary<string, int[]>[] rewardData = new Dictionary<string, int[]>[ ]{
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.acorn, (int)objectTypes.acorn, (int)objectTypes.leaf, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 1, 1 }} }, //0
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //1
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryFreeze, (int)objectTypes.inventoryShuffle, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 10, 10 }} }, //2
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMelon, (int)objectTypes.inventoryBurger, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 2, 2, 25, 50 }} }, //3
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //4
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //5
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryFreeze, (int)objectTypes.inventoryBurger, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 2, 2, 50, 50 }} }, //6
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //7
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //8
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //9
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //10
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //11
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //12
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryShuffle, (int)objectTypes.inventoryMelon, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 2, 2, 100, 50 }} }, //13
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //14
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //15
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //16
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //17
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //18
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //19
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //20
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //21
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //22
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryFreeze, (int)objectTypes.inventoryBurger, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 2, 2, 150, 100 }} }, //23
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //24
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //25
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //26
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //27
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 1, 1, 5, 5 }} }, //28
		new Dictionary<string, int[]>(){ {"reward", new int[]{ (int)objectTypes.inventoryMushroom, (int)objectTypes.inventoryBlueJelly, (int)objectTypes.acorn, (int)objectTypes.leaf }}, {"amount", new int[]{ 2, 2, 200, 150 }} }, //29
	};

	/// <summary>
	/// Scratch array shared by SetItemFutureClaim; it holds the renderer's material array while two
	/// slots are swapped before it is written back.
	/// </summary>
	Material[] BannerMaterial;
	/// <summary>
	/// Vertical scroll offset that SetDrag applies so today's row is brought into view; it stays 0
	/// unless today's index is above 3.
	/// </summary>
	float rewardIndexYpos = 0;

	/// <summary>
	/// Row for the current day, kept only when it is claimable so it can pulse and later be marked
	/// claimed by AcceptItem.
	/// </summary>
	ButtonController todayItem;


	public void Awake() {
		OwnAwake();
	}
	/// <summary>
	/// The first instance claims the static slot; Unity's Destroy takes effect at the end of the
	/// frame, so a duplicate still finishes this call.
	/// </summary>
	private void OwnAwake(){
        if (instance == null)
			instance = this;
		else{
			Destroy(gameObject);
		}
    }

	internal void Claim(int p_index) {
		
			
	}
	
	/// <summary>
	/// Builds every row once; the window is shown and hidden later by ToggleWindow without
	/// rebuilding.
	/// </summary>
	internal void PrepareWindow() {
		title.material.color = GuiManager.colorBrown;
		CreateList();
		
	}
	/// <summary>
	/// Rows are spaced 1.73 units apart going down, so the 30 entries run from y 0 to about -50.17.
	/// </summary>
	void CreateList(){
		float yPos = 0;
		for (int i = 0; i <= rewardData.Length - 1; i++) {
			CreateItem(i, yPos);
			yPos -= 1.73f;
		}
	}
	/// <summary>
	/// Creates one row: a copy of the dailyItem template with a day label, a state look, and a gift
	/// box plus icon for each reward type that has an entry in PrefabManager's iconTable.
	/// </summary>
	void CreateItem(int dailyIndex, float yPos){
		ButtonController item = (ButtonController)Instantiate(dailyItem, dailyItem.transform.position, Quaternion.identity);
		if (itemContainer != null)
			item.transform.parent = itemContainer;
		item.transform.localScale = new Vector3(1f,1f,1f);
		// Depth follows height, e.g. the row at y -3.46 gets z -0.0346, so each row sits at its
		// own depth.
		item.transform.localPosition = new Vector3(0, yPos, yPos * 0.01f);

		item.dailyIndex = dailyIndex;
		if (item.textMesh != null) {
			item.textMesh.text = "Day " + (dailyIndex + 1);
			item.textMeshRenderer.material.color = GuiManager.colorBrownDark;
		}
		if (item.aClaimButton != null) {
			// Only today's row can be claimable, and only when dbADateCheck passes; otherwise it
			// gets the future look until that check passes on a later build.
			if (dailyIndex == DataManager.dailyRewardIndex) {
				if (DataManager.instance.dbADateCheck()) {
					item.buttonActive = true;
					todayItem = item;
				} else {
					SetItemFutureClaim(item);
				}

				// For rows past the fourth, 3.4 + yPos gives the scroll offset; e.g. index 10 has
				// yPos about -17.3, so rewardIndexYpos is about -13.9 and SetDrag moves the
				// container up by 13.9.
				if (dailyIndex > 3) {
					rewardIndexYpos = 3.4f + yPos;
				}
			} else if (dailyIndex > DataManager.dailyRewardIndex) {
				SetItemFutureClaim(item);
			} else if (dailyIndex < DataManager.dailyRewardIndex) {
				SetItemClaimed(item);
			}
		}
		Transform rewardBG;
		Transform rewardChild;
		Renderer rewardRenderer;
		// The first gift box sits 2.6 units left of the row; each later one moves right by the
		// previous box's width plus a 0.14 gap. Types missing from iconTable are skipped and do
		// not advance the position.
		float horizontalIncrement = -2.6f;
		float verticalModifier = 0f;
		float sizeModifier = 0f;
		for (int i = 0; i < rewardData[dailyIndex] ["reward"].Length; i++) {
			if(PrefabManager.instance.iconTable.ContainsKey(rewardData[dailyIndex] ["reward"][i])){
				rewardBG = (Transform)Instantiate(giftBoxMesh, new Vector3(item.transform.position.x + horizontalIncrement, item.transform.position.y, item.transform.position.z - 2), Quaternion.identity);
				rewardBG.parent = item.transform;
				rewardRenderer = rewardBG.GetComponent<Renderer> ();
				verticalModifier = 0f;
				// Defaults used by every type not matched below: 0.02 of x shift and no vertical
				// shift for the icon inside its gift box.
				sizeModifier = 0.02f;
				switch ((objectTypes)rewardData[dailyIndex] ["reward"][i]) {
				case objectTypes.inventoryMushroom:
					sizeModifier = 0.06f;
					break;

				case objectTypes.inventoryMelon:
					verticalModifier = 0.05f;
					break;

				case objectTypes.inventoryBurger:
					verticalModifier = 0.06f;
					break;

				case objectTypes.leaf:
					sizeModifier = 0.07f;
					verticalModifier = -0.05f;
					break;

				case objectTypes.acorn:
					verticalModifier = 0.05f;
					break;
				}
					
				// sizeModifier is applied as an x offset and verticalModifier as a y offset; z -
				// 0.1 puts the icon in front of its box.
				rewardChild = (Transform)Instantiate(PrefabManager.instance.iconTable[rewardData[dailyIndex] ["reward"][i]], new Vector3(rewardBG.position.x + sizeModifier, rewardBG.position.y + verticalModifier, rewardBG.position.z - 0.1f), Quaternion.identity);
				rewardChild.parent = rewardBG;
				if (rewardData [dailyIndex] ["reward"] [i] == (int)objectTypes.acorn) {
					rewardChild.localScale = new Vector3 (rewardChild.localScale.x * 0.84f, rewardChild.localScale.y * 0.84f, 1);
				} else if (rewardData [dailyIndex] ["reward"] [i] == (int)objectTypes.leaf) {
					rewardChild.localScale = new Vector3 (rewardChild.localScale.x * 0.9f, rewardChild.localScale.y * 0.9f, 1);
				}
				// Counts of 1 get no label in the list; the claim popup labels every count.
				if (rewardData [dailyIndex] ["amount"] [i] > 1) {
					TextMesh amount = GuiManager.instance.CreateNotifAmount (rewardData [dailyIndex] ["amount"] [i], new Vector3 (rewardBG.position.x + 0.40f, rewardBG.position.y - 0.40f, rewardBG.position.z - 0.2f));
					// The TextMesh sits three levels below the label's root, so that ancestor is
					// re-parented to move the whole label with the gift box.
					amount.transform.parent.parent.parent = rewardBG;
				}
				// Layer 28 is also the value ToggleClaimWindow restores to GuiManager.sLayer when
				// the popup closes.
				GameManager.SetLayer(rewardBG, 28);
				// Width comes from the renderer bounds, so boxes of different sizes still keep a
				// 0.14 gap.
				horizontalIncrement += rewardRenderer.bounds.size.x + 0.14f;
			}
		}
	}

	/// <summary>
	/// Dims a row by replacing material slots 0 and 1 with the dark GUI materials on all three
	/// banner renderers; the renderer's material array must hold at least two entries.
	/// </summary>
	void SetItemFutureClaim(ButtonController item){
		BannerMaterial = item.thisMeshRenderer.sharedMaterials;
		BannerMaterial [0] = PrefabManager.instance.guiMaterial2Dark;
		BannerMaterial [1] = PrefabManager.instance.guiMaterial2OpaqueDark;
		item.thisMeshRenderer.sharedMaterials = BannerMaterial;
		item.thisMesh2Renderer.sharedMaterials = BannerMaterial;
		item.thisMesh3Renderer.sharedMaterials = BannerMaterial;
		item.aClaimButtonTextRenderer.material.color = GuiManager.colorMilkDark;
		item.aClaimButtonRenderer.sharedMaterial = PrefabManager.instance.guiMaterialGreyscaleDark;
	}
	/// <summary>
	/// Gives a row its claimed look and turns off its button. It also stops today's pulsing; while
	/// CreateList builds the earlier days, today's row has not been made yet, so on a first build
	/// there is nothing to stop.
	/// </summary>
	void SetItemClaimed(ButtonController item){
		DeActivateTodayItem ();
		if (item.aClaimButtonTextRenderer != null)
			item.aClaimButtonTextRenderer.material.color = GuiManager.colorMilkDark;

		if (item.aClaimButtonRenderer != null)
			item.aClaimButtonRenderer.sharedMaterial = PrefabManager.instance.guiMaterialGreyscaleDark;

		item.aClaimButtonText.text = TextManager.GetText("claimed");
		item.buttonActive = false;
	}
	void DeActivateTodayItem(){
		if (todayItem != null) {
			GuiManager.instance.PulsateButton (todayItem.thisMeshRenderer, false);
			GuiManager.instance.PulsateButton (todayItem.thisMesh2Renderer, false);
			GuiManager.instance.PulsateButton (todayItem.thisMesh3Renderer, false);
		}
	}
	/// <summary>
	/// Pulses only while today's row is still active and dailyRewardIndex has not moved past it, so
	/// a row from an earlier day never pulses after AcceptItem.
	/// </summary>
	void ActivateTodayItem(){
		if ((todayItem != null) && (todayItem.buttonActive) && (todayItem.dailyIndex == DataManager.dailyRewardIndex)) {
			GuiManager.instance.PulsateButton (todayItem.thisMeshRenderer, true);
			GuiManager.instance.PulsateButton (todayItem.thisMesh2Renderer, true);
			GuiManager.instance.PulsateButton (todayItem.thisMesh3Renderer, true);
		}
	}

	/// <summary>
	/// Chooses open or close from GuiManager.dailyWindowOpen rather than from a parameter; fadeOut
	/// and fadeIn are passed on to GuiManager's window coroutine.
	/// </summary>
	internal void ToggleWindow(bool fadeOut = true, bool fadeIn = true) {
		if (!GuiManager.instance.dailyWindowOpen) {
			GuiManager.instance.dragTransform = null;
			ActivateTodayItem ();
			// Stores the current back action before replacing it, so back while the list is open
			// runs this toggle again and closes it.
			GuiManager.instance.SaveBackButtonProcedure ();
			GuiManager.instance.backButtonProcedure = delegate {
				DailyRewardManager.instance.ToggleWindow (true, true);
			};
			GuiManager.instance.StartCoroutine (GuiManager.instance.ToggleWindow (window, fadeOut, fadeIn, PrefabManager.instance.aCamera));
			GuiManager.instance.dailyWindowOpen = true;
			// Resets the previous drag target's position before SetDrag swaps in this window's
			// container.
			if(GuiManager.instance.sDragTransform != null)
				GuiManager.instance.sDragTransform.localPosition = new Vector3 (0, 0, 0);
			SetDrag ();
			// Started by name so the StopCoroutine("DragA") call on close can stop it; Unity's
			// name-based stop only affects coroutines started by name.
			GuiManager.instance.StartCoroutine ("DragA");

			TrackManager.Track (trackEventNames.pageEnter, 6);
			
		} else {
			// Drag is stopped and cleared before the fade starts, so the hidden list cannot keep
			// scrolling.
			GuiManager.instance.StopCoroutine ("DragA");
			GuiManager.instance.dragTransform = null;
			GuiManager.instance.StartCoroutine (GuiManager.instance.ToggleWindow (window, fadeOut, fadeIn, null));
			GuiManager.instance.dailyWindowOpen = false;
			DeActivateTodayItem ();

			TrackManager.Track (trackEventNames.pageExit, 6);
			
		}
	}
	/// <summary>
	/// Order matters: the limit is computed from the rows' local positions, the container is then
	/// moved to today's offset, and only after that is it handed to GuiManager as the drag target.
	/// </summary>
	void SetDrag(){
		GuiManager.instance.aDragLimitY = GetDragLimit ();
		GuiManager.instance.drag = false;
		GuiManager.instance.dragPos = new Vector3 (0, 0, 0);
		GuiManager.instance.dragOffset = GuiManager.instance.dragPos;
		itemContainer.parent.localPosition = new Vector3 (itemContainer.parent.localPosition.x, -rewardIndexYpos, itemContainer.parent.localPosition.z);
		GuiManager.instance.sDragTransform = itemContainer.parent;
	}
	/// <summary>
	/// Finds the lowest row's local y. If it is above -6.92, the list fits and cannot scroll (limit
	/// 0); otherwise 5.8 is added back. With 30 rows, -50.17 + 5.8 gives about -44.37, scaled by
	/// the window's y scale.
	/// </summary>
	float GetDragLimit(){
		float limit = 0f;
		foreach(Transform child in itemContainer){
			if (child.localPosition.y < limit)
				limit = child.localPosition.y;
		}
		if (limit > -6.92f)
			limit = 0;
		else
			limit += 5.8f;
		return limit * window.localScale.y;
	}

	/// <summary>
	/// With show true, fills and opens the reward popup for DataManager.dailyRewardIndex. With
	/// false, hides the popup on layer 1 and returns input and back handling to the list window.
	/// Nothing happens unless both the window and its container are assigned.
	/// </summary>
	internal void ToggleClaimWindow(bool show = true) {
		if ((claimWindow != null) && (claimItemContainer != null)) {
			if (show) {

				CheckDoubleButtons ();
				// Clears the previous day's arrays and labels before the old icons are trashed and
				// emptied, so nothing from an earlier opening survives.
				ClearData ();
				foreach (Transform child in claimItemContainer) {
					PrefabManager.instance.Trash (child);
				}
				PrefabManager.instance.EmptyTrash ();
				// Past the last table entry no rewards are loaded, and the popup's layer and back
				// action are left unchanged.
				if ((DataManager.dailyRewardIndex < rewardData.Length) && (rewardData [DataManager.dailyRewardIndex] != null)) {
					SetNewRewards (rewardData [DataManager.dailyRewardIndex] ["reward"], rewardData [DataManager.dailyRewardIndex] ["amount"]);

					// Icons are built only when types and counts line up one to one.
					if (todayRewards.Length > 0 && todayAmounts.Length == todayRewards.Length) {
						SetDoubleCost ();
						// Layer 1 is the layer the closed popup is parked on, and the fade screen
						// is toggled here when it is on that layer.
						if (PrefabManager.instance.fadeScreen.gameObject.layer == 1)
							GuiManager.instance.StartCoroutine (GuiManager.instance.ToggleFadeScreen (true));
						GuiManager.instance.buttonLayer = GameManager.layerPopup;
						GuiManager.instance.sLayer = 40;
						Transform reward = null;
						// Icons start 2.2 left of the container and step 1.4 right: -2.2, -0.8,
						// 0.6 and 2.0 for four rewards.
						float horizontalIncrement = -2.2f;
						for (int i = 0; i < todayRewards.Length; i++) {
							if ((PrefabManager.instance.iconTable.ContainsKey (todayRewards [i])) && (PrefabManager.instance.iconTable [todayRewards [i]] != null)) {
								reward = (Transform)Instantiate (PrefabManager.instance.iconTable [todayRewards [i]], new Vector3 (claimItemContainer.position.x + horizontalIncrement, claimItemContainer.position.y, claimItemContainer.position.z), Quaternion.identity);
								// Acorns and leaves get their own scale and nudge; every other
								// icon is scaled by 1.3.
								if (todayRewards [i] == (int)objectTypes.acorn) {
									reward.localScale = new Vector3 (reward.localScale.x * 1.15f, reward.localScale.y * 1.15f, 1);
									reward.localPosition = new Vector3 (reward.localPosition.x + 0.03f, reward.localPosition.y + 0.02f, reward.localPosition.z);
								} else if (todayRewards [i] == (int)objectTypes.leaf) {
									reward.localScale = new Vector3 (reward.localScale.x * 1.2f, reward.localScale.y * 1.2f, 1);
									reward.localPosition = new Vector3 (reward.localPosition.x + 0.15f, reward.localPosition.y - 0.05f, reward.localPosition.z);
								} else {
									reward.localScale = new Vector3 (reward.localScale.x * 1.3f, reward.localScale.y * 1.3f, 1);
								}
								reward.parent = claimItemContainer;
								// Label sits 0.25 right of and 0.36 below the icon, and 0.2 in
								// front of it.
								TextMesh amount = GuiManager.instance.CreateNotifAmount (todayAmounts [i], new Vector3 (claimItemContainer.position.x + horizontalIncrement + 0.25f, claimItemContainer.position.y - 0.36f, claimItemContainer.position.z - 0.2f));
								amount.transform.parent.parent.parent = claimItemContainer;
								todayAmountText.Add (amount);
								horizontalIncrement += 1.4f;
							}
						}
					}
					
					GameManager.SetLayer (claimWindow, GuiManager.instance.buttonLayer);
					
					AudioManager.instance.PlayCollection (audioTypes.harp);
					GuiManager.instance.SaveBackButtonProcedure ();
					GuiManager.instance.backButtonProcedure = delegate {
						DailyRewardManager.instance.ToggleClaimWindow (false);
					};
				}
					
			}else{

				// Restores the saved back action, then sets back to toggle the daily list, and
				// returns the button and sort layers to their list values.
				GameManager.SetLayer (claimWindow, 1);
				GuiManager.instance.SetOldBackButtonProcedure ();
				GuiManager.instance.backButtonProcedure = delegate {
					DailyRewardManager.instance.ToggleWindow (true, true);
				};
				GuiManager.instance.buttonLayer = GameManager.layerButtons;
				GuiManager.instance.sLayer = 28;
				if (PrefabManager.instance.fadeScreen.gameObject.layer != 1)
					GuiManager.instance.StartCoroutine (GuiManager.instance.ToggleFadeScreen (true));
			}
		}
	}
	

	/// <summary>
	/// Copies element by element because GiveDoubleAmounts multiplies todayAmounts in place;
	/// sharing the rewardData arrays would double the static table for later days.
	/// </summary>
	void SetNewRewards(int[] types, int[] amounts){
		todayRewards = new int[types.Length];
		for (int i = 0; i < todayRewards.Length; i++) {
			todayRewards [i] = types [i];
		}
		todayAmounts = new int[amounts.Length];
		for (int i = 0; i < todayAmounts.Length; i++) {
			todayAmounts [i] = amounts [i];
		}
	}
	/// <summary>
	/// The free double is offered only when an ad reward is ready; the paid double is always
	/// re-enabled, since DoubleReward turns both off.
	/// </summary>
	void CheckDoubleButtons(){
		if (!AdsManager.instance.IsAdsRewardReady ()) {
			doubleFreeButton.DeActivateButton ();
		} else {
			doubleFreeButton.ActivateButton ();
		}
		doublePayButton.ActivateButton ();
	}
	/// <summary>
	/// Rewards made only of acorns and leaves add their counts; any other type sets the sum to 10
	/// and stops. A sum under 5 costs 10, otherwise 20. Day 0 (1+1+1+1 = 4) costs 10, and the other
	/// entries, which all hold inventory items, cost 20.
	/// </summary>
	void SetDoubleCost(){
		int tempSum = 0;
		for(int i=0;i < todayRewards.Length;i++){
			if(todayRewards[i] == (int)objectTypes.leaf || todayRewards[i] == (int)objectTypes.acorn){
				tempSum += todayAmounts[i];
			}else{
				tempSum = 10;
				break;
			}
		} 

		if (tempSum < 5) {
			doubleCost = 10;
		} else {
			doubleCost = 20;
		}
		doublePayButton.textMesh2.text = doubleCost + " x";
	}


	/// <summary>
	/// With enough acorns, doubles first and then adds doubleCost to acornAS, refreshes and saves.
	/// Without enough, no doubling happens and the buy-acorn window opens.
	/// </summary>
	internal void DoublePay() {
		if (DataManager.acornAmount >= doubleCost) {
			DoubleReward ();
			DataManager.acornAS += doubleCost;
			DataManager.instance.UpdateAcornAmount (true);
			DataManager.instance.SaveData ();
		} else {
			GuiManager.instance.ToggleConfirmWindow (PrefabManager.instance.windowBuyAcorn.transform.parent, true, (int)guiLayer.confirm);
		}
	}

	/// <summary>
	/// Does not double here; it only opens the ad confirm window.
	/// </summary>
	internal void DoubleFree() {
		GuiManager.instance.ToggleConfirmWindow (PrefabManager.instance.AdsConfirmWindow, true, (int)guiLayer.confirm);
	}
	/// <summary>
	/// Turns both double buttons off so the amounts can be doubled only once per popup, then plays
	/// each label's animation.
	/// </summary>
	internal void DoubleReward() {
		doubleFreeButton.DeActivateButton ();
		doublePayButton.DeActivateButton ();
		GiveDoubleAmounts ();
		AudioManager.instance.PlayCollection (audioTypes.confirmDing);
		for(int i = 0; i < todayAmountText.Count; i++){
			todayAmountText[i].transform.parent.parent.GetComponent<Animation>().Play();
		}
	}
	/// <summary>
	/// Doubles counts in place, e.g. day 3's 2, 2, 25, 50 become 4, 4, 50, 100, and refreshes only
	/// the labels that exist at the same index.
	/// </summary>
	void GiveDoubleAmounts(){
		for(int i=0;i<todayAmounts.Length ;i++){
			todayAmounts[i] *= 2;
			if(todayAmountText.Count > i){
				todayAmountText[i].text = todayAmounts[i].ToString();
				GuiManager.instance.SetNotifTextSize(todayAmounts[i], todayAmountText[i]);
			}
		}
	}


	/// <summary>
	/// Credits today's counts: leaves go to leafAmountAchieved, acorns to acornAC, and other types
	/// are added to the matching inventory entry. It uses the possibly doubled values left by
	/// GiveDoubleAmounts.
	/// </summary>
	internal void AcceptItem() {
		if (todayRewards.Length > 0 && todayAmounts.Length == todayRewards.Length) {

			for (int i = 0; i < todayRewards.Length; i++) {
				if (todayRewards [i] == (int)objectTypes.leaf) {
					DataManager.leafAmountAchieved += todayAmounts [i];
					DataManager.instance.UpdateLeafAmount ();
					continue;
				} else if (todayRewards [i] == (int)objectTypes.acorn) {
					DataManager.acornAC += todayAmounts [i];
					DataManager.instance.UpdateAcornAmount (true);
					continue;
				} 
				int inventoryIndex = GameManager.IndexOfInt (DataManager.inventoryList, todayRewards [i]);
				if ((DataManager.inventoryData.Length > inventoryIndex) && (DataManager.inventoryData [inventoryIndex] != null)) {
					DataManager.inventoryData [inventoryIndex] ["amount"] += todayAmounts [i];
				}
			}
		}
		// ClearData leaves empty arrays, not null, so a repeated call credits nothing. Then the
		// popup closes, the row is marked claimed, the day index advances, the date is recorded,
		// and SaveData runs after the increment so the new index is stored.
		ClearData ();
		ToggleClaimWindow (false);
		SetItemClaimed (todayItem);
		DataManager.dailyRewardIndex++;
		DataManager.instance.dbADateSet ();
		DataManager.instance.SaveData ();
		AudioManager.instance.PlayCollection (audioTypes.confirmDing);
		PrefabManager.instance.dailyWindowButton.DailyNotification ();
	}

	/// <summary>
	/// Empty arrays keep the Length checks in AcceptItem and the loops in GiveDoubleAmounts valid
	/// between popups.
	/// </summary>
	void ClearData(){
		todayRewards = new int[0];
		todayAmounts = new int[0];
		todayAmountText.Clear ();
	}
}
