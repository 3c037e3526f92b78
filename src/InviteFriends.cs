/*
 * Runs the window for inviting Facebook friends: it takes the friend list from ScoreManager, lets
 * the player select up to 50, sends the invites and grants a leaf reward. ToggleWindow either
 * starts a login or shows the window and calls InitiateFriendsList, which builds one button per
 * friend or polls for friends in a coroutine. Selections are indices into friendsData, so that
 * list must not be reordered while items exist. After inviting, a reward window polls for the
 * result, SaveN records invited names with a time, and FilterFriendsData later leaves those
 * friends out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InviteFriends : MonoBehaviour {
	
	/***
	 * 
	 * 
	 * Script for inviteWindow.
	 * Handles retrieving friend list, inviting friends and giving final reward.
	 * 
	 * 
	 * 
	 * 
	*/
	
	internal static InviteFriends instance;
	
	
	public Transform window;
	
	public Renderer title;
	
	public TextMesh rewardAmountText;
	
	public ButtonController closeButton;
	
	public ButtonController inviteButton;
	
	public ButtonController selectAllButton;
	
	public Transform itemContainer;
	
	public TextMesh selectedFriendsAmountText;
	
	public TextMesh retrieveFriendsText;
	
	public Transform rewardWindow;
	
	public ButtonController rewardWindowRetry;
	
	public ButtonController rewardWindowClose;
	
	public ButtonController rewardWindowAccept;
	
	public Transform rewardWindowsRewardDisplay;
	
	public TextMesh rewardWindowAmountText;
	
	public TextMesh rewardWindowText;
	
	
	
	/// <summary>
	/// Set when an open request was turned into a login or Facebook pop-up instead of showing the
	/// window; cleared on every open attempt.
	/// </summary>
	internal bool openWindowCallback;
	
	public ButtonController inviteItem;
	
	/// <summary>
	/// Cap on selections per invite; each invited friend is worth inviteValue leaves, so 50
	/// selected shows +250.
	/// </summary>
	private int maxInviteAmount = 50;
	
	private int inviteValue = 5;
	
	private List<ButtonController> inviteItemList = new List<ButtonController>();
	
	/// <summary>
	/// Indices into friendsData, in the order they were selected.
	/// </summary>
	private List<int> selectedFriends = new List<int>();
	
	/// <summary>
	/// Each entry is read through its "name" and "id" keys.
	/// </summary>
	private List<Dictionary<string, string>> friendsData = new List<Dictionary<string, string>>();
	
	private int rewardAmount;
	
	
	/// <summary>
	/// Polled by WaitForInviteResponse: inviteFinished ends the wait and inviteResultAmount gives
	/// how many friends were invited.
	/// </summary>
	internal int inviteResultAmount;
	
	internal bool inviteFinished;
	
	private bool retrievingFriends;
	
	public void Awake(){
		OwnAwake();
	}
	
	private void OwnAwake(){
		// Keeps the first instance; any later copy destroys its whole GameObject.
		if (instance == null){
			instance = this;
		} else {
			Destroy(gameObject);
		}
	}
	
	internal void PrepareWindow(){
		title.material.color =  GuiManager.colorBrown;
		
		// The list is only attempted when the facebook setting is 1 and a login is done or in
		// progress.
		if (DataManager.settings["facebook"] == 1 && (FB.IsLoggedIn || ScoreManager.instance.FBloggingIn)){
			InitiateFriendsList();
		} else {
			ShowLogin();
		}
	}
	
	
	
	private void ShowLogin(){
		retrieveFriendsText.text = "You need to login to Facebook before\nyou can invite your friends.";
		GameManager.SetLayer(retrieveFriendsText.transform, 25);
	}
	
	
	private void InitiateFriendsList(){
		
		selectedFriends.Clear();
		selectedFriendsAmountText.text = "Selected: 0";
		rewardAmountText.text = "+0";
		inviteButton.DeActivateButton();
		
		if (itemContainer.childCount > 0){
			DeleteOldItems();
		}
		
		GetFacebookFriends();
		
		// With no friend data at hand, the list is fetched asynchronously by RetrieveFriendsWait.
		if (friendsData.Count > 0){
			CreateList();
		} else {
			selectAllButton.DeActivateButton();
			RetrieveFriends();
		}
	}
	
	
	private void GetFacebookFriends(){
		// Takes the data only when ScoreManager flags it as new and then clears the flag, so each
		// batch is taken once. The assignment shares ScoreManager's list rather than copying it,
		// so filtering and removals here also change facebookFriends.
		if (ScoreManager.instance.facebookNewFriendsData && ScoreManager.instance.facebookFriends != null && ScoreManager.instance.facebookFriends.Count > 0){
			friendsData = ScoreManager.instance.facebookFriends;
			ScoreManager.instance.facebookNewFriendsData = false;
			FilterFriendsData();
		}
	}
	
	private void FilterFriendsData(){
		int i = -1;
		string clipString = string.Empty;
		
		// Runs backwards so RemoveAt does not shift entries not yet visited. A friend is dropped
		// when the name, with spaces removed and cut to 15 characters, is found by FindStartsWith
		// in facebookN, the same key SaveN stores.
		for (int j = friendsData.Count-1; j >= 0; --j){
			clipString = friendsData[j]["name"].Replace(" ", string.Empty);
			if (clipString.Length > 15) clipString = clipString.Remove(15);
			
			i = GameManager.FindStartsWith(DataManager.facebookN, clipString);
			if (i >= 0){
				friendsData.RemoveAt(j);
			}
		}
	}
	
	private void CreateList(){
		if (friendsData.Count>0){
			// The container stays on the hidden layer 1 while items are added and moves to layer
			// 28 once all of them exist.
			GameManager.SetLayer(itemContainer, 1);
			
			// Items fill two columns at x -2.98 and 2.36, dropping 1.14 after every second item:
			// item 0 sits at (-2.98, 0), item 1 at (2.36, 0) and item 2 at (-2.98, -1.14).
			float lastRowPos = 0;
			float slot1 = -2.98f;
			float slot2 = 2.36f;
			float currentSlot = slot1;
			
			for (int i = 0; i < friendsData.Count; ++i){
				
				CreateItem(i, lastRowPos, currentSlot);
				if (currentSlot == slot1){
					currentSlot = slot2;
				} else {
					currentSlot = slot1;
					lastRowPos -= 1.14f;
				}
			}
			
			GameManager.SetLayer(retrieveFriendsText.transform, 1);
			GameManager.SetLayer(itemContainer, 28);
			selectAllButton.ActivateButton();
			// Drag limits depend on the item count, so they are reset here only when the window is
			// already open; ToggleWindow sets them otherwise.
			if (GuiManager.instance.inviteFriendsWindowOpen){
				SetDrag();
			}
		}
	}
	
	
	private void RetrieveFriends(){
		// The flag stops a second polling coroutine from starting.
		if (!retrievingFriends){
			StartCoroutine(RetrieveFriendsWait());
		}
	}
	
	private IEnumerator RetrieveFriendsWait(){
		retrievingFriends = true;
		string message = "Retrieving your friends from Facebook\nplease wait";
		string timerText = ".";
		string dot = ".";
		int timer = 0;
		
		GameManager.SetLayer(retrieveFriendsText.transform, 25);
		
		// Polls once a second while the map menu scene is active.
		while ( GameManager.instance.gameScene == gameScenes.mapMenu){
			retrieveFriendsText.text = message + timerText;
			yield return new WaitForSeconds(1);
			
			// Once Facebook init is complete, friends are requested if neither a request nor new
			// data is pending; when new data arrives the list is built or an error is shown, and
			// the loop ends.
			if(ScoreManager.instance.facebookFullInitComplete){
				yield return new WaitForSeconds(1);
				if (!ScoreManager.instance.facebookNewFriendsData && !ScoreManager.instance.facebookRetrievingFriends){
					ScoreManager.instance.FacebookGetFriends();
				} else if (ScoreManager.instance.facebookNewFriendsData) {
					GetFacebookFriends();
					if (friendsData.Count > 0){
						CreateList();
					} else {
						RetrieveFriendsError();
					}
					break;
				}
			}
			
			// The dots cycle ".", "..", "..."; after 60 ticks without data, about a minute, it
			// gives up with an error.
			if (timer < 60){
				timer++;
				if (timerText.Length < 3){
					timerText += dot;
				} else {
					timerText = dot;
				}
			} else {
				RetrieveFriendsError();
				break;
			}
		}
		
		retrievingFriends = false;
	}
	
	
	private void RetrieveFriendsError(){
		// A logged-in player with friends permission gets the try-later message; anyone else gets
		// the login prompt.
		if (FB.IsLoggedIn && ScoreManager.instance.facebookFriendsPermission){
			retrieveFriendsText.text = "Could not retrieve any friends\nto invite, please try later.";
			GameManager.SetLayer(retrieveFriendsText.transform, 25);
		} else {
			ShowLogin();
		}
	}
	
	private void DeleteOldItems(){
		for (int i = inviteItemList.Count-1; i >= 0; --i){
			// Each item is removed from GuiManager.buttonList before being trashed, so that list
			// no longer refers to it.
			GuiManager.instance.buttonList.Remove(inviteItemList[i].thisTransform);
			PrefabManager.instance.Trash(inviteItemList[i].thisTransform);
		}
		
		
		PrefabManager.instance.EmptyTrash();
		
		inviteItemList.Clear();
		
	}
	
	private void CreateItem(int itemIndex, float yPos, float xPos){
		// Clones the inviteItem template; inviteIndex ties the button to its friendsData entry,
		// which ToggleFriend and SelectAll rely on.
		ButtonController infoItem = (ButtonController)Instantiate(inviteItem, inviteItem.transform.position, Quaternion.identity);
		
		inviteItemList.Add(infoItem);
		
		if (itemContainer != null){
			infoItem.transform.parent = itemContainer;
		}
		
		infoItem.transform.localScale = new Vector3(1f, 1f, 1f);
		// z follows y by a factor of 0.01, so lower rows sit at slightly smaller z.
		infoItem.transform.localPosition = new Vector3(xPos, yPos, yPos * .01f);
		infoItem.inviteIndex = itemIndex;
		
		//Set text
		if (infoItem.textMesh != null){
			infoItem.textMesh.text = friendsData[itemIndex]["name"].Trim();
			// Names wider than 3.1 units lose trailing characters until they fit and then get an
			// ellipsis.
			if (infoItem.textMeshRenderer.bounds.size.x > 3.1){
				while(infoItem.textMeshRenderer.bounds.size.x > 3.1){
					infoItem.textMesh.text = infoItem.textMesh.text.Remove(infoItem.textMesh.text.Length-1).Trim();
				}
				infoItem.textMesh.text += "...";
			}
			infoItem.textMeshRenderer.material.color = GuiManager.colorBrownDark;
		}
	}
	
	
	////////////////////
	/////////////////
	
	
	
	#region toggling and drag
	
	internal void ToggleWindow(bool fadeOut = true, bool fadeIn = true){
		// When the window is closed this opens it or starts a login; when it is open it closes it.
		if (!GuiManager.instance.inviteFriendsWindowOpen){
			openWindowCallback = false;
			// && binds tighter than ||: login is needed when not logged in, or when init is
			// complete but friends permission is missing.
			if (!FB.IsLoggedIn || ScoreManager.instance.facebookFullInitComplete && !ScoreManager.instance.facebookFriendsPermission){
				
				// With both Facebook settings at 0 the Facebook pop-up is shown; otherwise login
				// is called directly with the login window flagged.
				if (DataManager.settings["facebook"] == 0 && DataManager.settings["facebookGift"] == 0){
					GuiManager.instance.PopUpShow((int)popUpTypes.facebook, -1);
				} else {
					ScoreManager.instance.showFacebookLoginWindow = true;
					ScoreManager.instance.CallFBLogin();
				}
				openWindowCallback = true;
			} else {
				GuiManager.instance.dragTransform = null;
				
				GuiManager.instance.SaveBackButtonProcedure();
				// Back now closes this window; the previous procedure was saved just before.
				GuiManager.instance.backButtonProcedure = delegate() { InviteFriends.instance.ToggleWindow(); };
				
				
				
				GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleWindow(window, fadeOut, fadeIn, PrefabManager.instance.aCamera));
					
				GuiManager.instance.inviteFriendsWindowOpen = true;
				if (GuiManager.instance.sDragTransform != null){
					GuiManager.instance.sDragTransform.localPosition = new Vector3(0, 0, 0);
				}
				
				SetDrag();
				// DragA is started by name so that StopCoroutine with the same name can stop it on
				// close.
				GuiManager.instance.StartCoroutine("DragA");
				
				// Rebuilds when no friends are held or no items exist.
				if (friendsData.Count == 0 || itemContainer.childCount == 0){
					InitiateFriendsList();
				}
			}
		} else {
			GuiManager.instance.StopCoroutine("DragA");
			GuiManager.instance.dragTransform = null;
			
			GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleWindow(window, fadeOut, fadeIn, null));
			GuiManager.instance.inviteFriendsWindowOpen = false;
		}
	}
	
	private void SetDrag(){
		GuiManager.instance.aDragLimitY = GetDragLimit();
		GuiManager.instance.drag = false;
		GuiManager.instance.dragPos = new Vector3(0f, 0f, 0f);
		GuiManager.instance.dragOffset = GuiManager.instance.dragPos;
		// The scrolled parent snaps back to y 0 and becomes the drag target.
		itemContainer.parent.localPosition = new Vector3(itemContainer.parent.localPosition.x, 0, itemContainer.parent.localPosition.z);
		GuiManager.instance.sDragTransform = itemContainer.parent;
	}
	
	
	/// <summary>
	/// Returns the scroll limit: the lowest item y plus 5.8, scaled by the window's y scale, or 0
	/// when every item lies above -6.92. Seven rows end at -6.84 and give 0; eight rows end at
	/// -7.98 and give -2.18 times the scale.
	/// </summary>
	private float GetDragLimit(){
		float f = 0;
		
		foreach(Transform child in itemContainer){
			if (child.localPosition.y < f){
				f = child.localPosition.y;
			}
		}
		
		if (f > -6.92f){
			f = 0;
		} else {
			f += 5.8f;
		}
		
		return f * window.localScale.y;
	}
	#endregion
	
	
	////////////////
	////////////////
	////////////////
	#region Toggle, invite...
	internal void ToggleFriend(ButtonController inviteItem){
		// Deselecting turns Select All back on and turns Invite off at zero; selecting adds only
		// below the cap; at the cap a click only turns Select All off. thisMesh5 is shown for
		// selected items.
		if (selectedFriends.Contains(inviteItem.inviteIndex)){
			selectedFriends.Remove(inviteItem.inviteIndex);
			inviteItem.thisMesh5.gameObject.SetActive(false);
			selectAllButton.ActivateButton();
			if (selectedFriends.Count < 1){
				inviteButton.DeActivateButton();
			}
		} else if (selectedFriends.Count < maxInviteAmount){
			selectedFriends.Add(inviteItem.inviteIndex);
			inviteItem.thisMesh5.gameObject.SetActive(true);
			inviteButton.ActivateButton();
		} else {
			selectAllButton.DeActivateButton();
		}
		
		UpdateTextAmount();
	}
	
	internal void SelectAll(){
		
		// Adds unselected items in list order until the cap; with 45 already selected only the
		// next 5 unselected items are added.
		if (selectedFriends.Count < maxInviteAmount){
			for(int i = 0; i< inviteItemList.Count;++i){
				if (selectedFriends.Count < maxInviteAmount){
					if (!selectedFriends.Contains(inviteItemList[i].inviteIndex)){
						selectedFriends.Add(inviteItemList[i].inviteIndex);
						inviteItemList[i].thisMesh5.gameObject.SetActive(true);
					}
				} else {
					selectAllButton.DeActivateButton();
					break;
				}
			}
			
			if (selectedFriends.Count > 0){
				inviteButton.ActivateButton();
			}
			
			UpdateTextAmount();
		}
	}
	
	
	private void UpdateTextAmount(){
		selectedFriendsAmountText.text = "Selected: " + selectedFriends.Count;
		// Shows the pending reward as count times inviteValue, so 12 selected gives +60.
		rewardAmountText.text = "+" + selectedFriends.Count * inviteValue;
	}
	
	
	internal void Invite(){
		// The result fields are reset before the request so the wait loop cannot see an earlier
		// answer.
		inviteResultAmount = 0;
		inviteFinished = false;
		ToggleRewardWindow();
		List<string> sendTo = new List<string>();
		
		foreach(int i in selectedFriends){
			// Indices outside friendsData and entries without an id are skipped.
			if(friendsData.Count>i && friendsData[i].ContainsKey("id")){
				sendTo.Add(friendsData[i]["id"]);
			}
		}
		ScoreManager.instance.FacebookInviteFriends(sendTo);
		
		StartCoroutine(WaitForInviteResponse());
	}
	
	private IEnumerator WaitForInviteResponse(){
		string pleaseWait = "Contacting Facebook\nPlease wait";
		string dot = ".";
		string timerText = ".";
		int timer = 0;
		// Runs while the reward window is visible, so closing it (layer 1) ends the wait. After 60
		// one-second ticks without inviteFinished it reports a timeout.
		while(rewardWindow.gameObject.layer != 1){
			rewardWindowText.text = pleaseWait + timerText;
			yield return new WaitForSeconds(1f);
			if (inviteFinished){
				InviteResponseFinished();
				break;
			} else if (timer < 60){
				timer++;
				if (timerText.Length < 3){
					timerText += dot;
				} else {
					timerText = dot;
				}
			} else {
				InviteResponseError("Could not contact Facebook,\nplease try again later.");
				break;
			}
		}
	}
	
	
	private void InviteResponseFinished(){
		// Zero invited friends is treated as a failure.
		if (inviteResultAmount > 0){
			InviteSuccess();
		} else {
			InviteResponseError("Could not invite any more friends,\nperhaps already invited?");
		}
	}
	
	private void InviteSuccess(){
		// Example: 3 friends invited gives rewardAmount 15, the text "Successfully invited 3
		// friends!" and "+15".
		rewardAmount = inviteResultAmount * inviteValue;
		string plural = string.Empty;
		if (inviteResultAmount>1){
			plural = "s";
		}
		
		rewardWindowText.text = "Successfully invited " + inviteResultAmount + " friend" + plural + "!";
		rewardWindowAmountText.text = "+" + rewardAmount;
		rewardWindowsRewardDisplay.gameObject.SetActive(true);
		AudioManager.instance.PlayCollection(audioTypes.harp);
		SaveN();
	}
	
	private void InviteResponseError(string message){
		rewardWindowText.text = message;
		rewardWindowRetry.gameObject.SetActive(true);
		rewardWindowClose.gameObject.SetActive(true);
	}
	
	internal void ToggleRewardWindow(bool state = true){
		if (state){
			// The fade screen is toggled on open only while it sits on the hidden layer 1, and on
			// close only while it is visible.
			if (PrefabManager.instance.fadeScreen.gameObject.layer == 1){
				GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleFadeScreen(true));
			}
			// Buttons move to the popup layer and sLayer to 40; closing returns them to
			// layerButtons and 28.
			GuiManager.instance.buttonLayer = GameManager.layerPopup;
			GuiManager.instance.sLayer = 40;
			GameManager.SetLayer(rewardWindow, GuiManager.instance.buttonLayer);
			GuiManager.instance.SaveBackButtonProcedure();
			GuiManager.instance.backButtonProcedure = delegate() { InviteFriends.instance.ToggleRewardWindow(false); };
		} else {
			GameManager.SetLayer(rewardWindow, 1);
			rewardWindowsRewardDisplay.gameObject.SetActive(false);
			rewardWindowRetry.gameObject.SetActive(false);
			rewardWindowClose.gameObject.SetActive(false);
			
			GuiManager.instance.SetOldBackButtonProcedure();
			// The restored procedure is replaced straight away, so Back closes the invite window.
			GuiManager.instance.backButtonProcedure = delegate() { InviteFriends.instance.ToggleWindow(); };
			GuiManager.instance.buttonLayer = GameManager.layerButtons;
			GuiManager.instance.sLayer = 28;
			if (PrefabManager.instance.fadeScreen.gameObject.layer != 1){
				GuiManager.instance.StartCoroutine(GuiManager.instance.ToggleFadeScreen(true));
			}
		}
	}
	
	internal void AcceptReward(){
		ToggleRewardWindow(false);
		// The reward is granted and saved before the invited friends are removed from the list.
		DataManager.leafAmountAchieved+= rewardAmount;
		DataManager.instance.UpdateLeafAmount();
		DataManager.instance.SaveData();
		List<Dictionary<string, string>> invitedFriends = new List<Dictionary<string, string>>();
		// Invited entries are gathered first and removed by reference, because removing by index
		// would shift the positions the remaining selected indices point to.
		for (int i = 0;i < selectedFriends.Count;++i){
			if (friendsData.Count > selectedFriends[i]){
				invitedFriends.Add(friendsData[selectedFriends[i]]);
			}
		}
		for (int j = 0;j < invitedFriends.Count;++j){
			if (friendsData.Contains(invitedFriends[j])){
				friendsData.Remove(invitedFriends[j]);
			}
		}
		AudioManager.instance.PlayCollection(audioTypes.confirmDing);
		// Rebuilds the item list, with the selection cleared, from the friends that are left.
		InitiateFriendsList();
	}
	
	/// <summary>
	/// For each selected friend, replaces any facebookN entry found for the clipped name with that
	/// clipped name followed by GameManager.getTime(), so FilterFriendsData will leave the friend
	/// out.
	/// </summary>
	private void SaveN(){
		int i = -1;
		string clipString = string.Empty;
		string nameEntry = string.Empty;
		
		for (int j = 0; j < selectedFriends.Count; ++j){
			if (friendsData.Count>selectedFriends[j]){
				clipString = friendsData[selectedFriends[j]]["name"].Replace(" ", string.Empty);
				if (clipString.Length > 15) clipString = clipString.Remove(15);
				
				i = GameManager.FindStartsWith(DataManager.facebookN, clipString);
				if (i >= 0){
					DataManager.facebookN.RemoveAt(i);
				}
				nameEntry = clipString + GameManager.getTime().ToString();
				if (!DataManager.facebookN.Contains(nameEntry)) DataManager.facebookN.Add(nameEntry);
			}
		}
	}
	#endregion
}
