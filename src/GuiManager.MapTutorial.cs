/*
 * Runs the map-screen tutorial as a chain of steps keyed by progress 1 to 5, with
 * DataManager.mapTutorial holding the current step. Each step first checks saved data for whether
 * the player has already done what it teaches. If so, it writes the next step number and calls
 * itself again; any other progress value ends the tutorial through MapTutorialButtonsReset. A
 * running step shows a tooltip, pulls the highlighted buttons 2 units forward on z and moves other
 * buttons to other layers. It then hooks button onReleaseProcedure delegates with one-shot steps
 * that move the highlight on and undo their z shifts as the player presses through.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GuiManager : MonoBehaviour {

	/// <summary>
	/// progress is normally the value of DataManager.mapTutorial. The skip paths write that field
	/// before recursing, so saved progress always matches the step that actually runs. The skip
	/// recursion only moves forward (1 to 2 to 3 to 4 to 5), so one call recurses at most four
	/// times.
	/// </summary>
	private void MapTutorialTooltip (int progress) 
	{
		if (progress == 1)
		{
			// If the player has completed the first level before. skip initial tooltip.
			if(DataManager.levelDataList[1]["status"] != 0) 
			{
				// Setting the field before the call keeps the stored step in line with the step
				// being shown.
				DataManager.mapTutorial = 2;
				MapTutorialTooltip(2);
				return;
			}
			
			// Map View.
			dragLayer = 40;
			
			// With tutorialLevel 0 a plain tooltip is shown; otherwise a marker prefab is placed
			// on the map and the map buttons are reset instead of being highlighted.
			if(DataManager.tutorialLevel == 0)
			{
				NewTooltip(0,true);
			}
			else
			{
				//Instantiate the tooltip at the cordinates
				Transform prefab = PrefabManager.instance.tooltipStartHere;
				// The marker is placed in world space relative to the map. For example, a map at
				// (0, 0, 0) puts it at (-9.64, -4.1, -0.2). Setting Transform.parent next keeps
				// that world position, and the marker then moves with the map.
				Transform start = (Transform)Instantiate(prefab,
	        	new Vector3(PrefabManager.instance.map.position.x-9.64f,PrefabManager.instance.map.position.y-4.1f,
		              PrefabManager.instance.map.position.z-0.2f),Quaternion.identity);
				start.parent = PrefabManager.instance.map;
				MapTutorialButtonsReset();
			}
		}
		else if(progress == 2)
		{
			//If you already upgraded, skip upgrade tutorial
			if(DataManager.leafAmountSpent != 0 ||
			   DataManager.unitDataList[0]["lv"] > 1 ||
			   DataManager.unitDataList[1]["lv"] > 1 ||
			   DataManager.actionDataList[0]["lv"] > 1)
			{
				// Any leaf spent, or any of the three level values above 1, skips the upgrade
				// lesson. Level values of exactly 1 with zero leaves spent run it.
				DataManager.mapTutorial = 3;
				MapTutorialTooltip(3);
				return;
			}
			
			// Tooltip 20 opens the upgrade lesson; the map upgrade hook below moves the tooltip
			// window to layer 1 once the upgrade screen opens.
			NewTooltip(20,true);
			
			// Add a layer to the upgrade button so it can trigger its events
			if(!PrefabManager.instance.mapUpgradeButton.buttonActive) {
				PrefabManager.instance.mapUpgradeButton.buttonActive = true;
				// Steps 3, 4 and 5 set this notif back to layer 1 when they switch the map upgrade
				// button off.
				GameManager.SetLayer(PrefabManager.instance.mapUpgradeButton.notif, 25);
				PrefabManager.instance.mapUpgradeButton.UpgradeNotification();
			}
			// Each -2 z shift in this method brings an object in front of its neighbours and is
			// undone by a +2 in a later hook. For example, z 0 becomes -2 while the object is
			// highlighted and returns to 0 after its press.
			PrefabManager.instance.mapUpgradeButton.transform.localPosition = new Vector3(
				PrefabManager.instance.mapUpgradeButton.transform.localPosition.x,
				PrefabManager.instance.mapUpgradeButton.transform.localPosition.y,
				PrefabManager.instance.mapUpgradeButton.transform.localPosition.z-2);
			
			//Make the select button prioritary to upgrade button
			ButtonController kokoButtonController = null;
			ButtonController apeButtonController = null;
			
			// Scans the registered buttons for upgrade-select entries. The ape and player
			// controllers are kept for the flow below, and the last match wins if there are
			// several. All other upgrade-select buttons go to layer 30. The code below expects
			// both controllers to be found.
			foreach(KeyValuePair<Transform,ButtonController>  entry in buttonList) {
         		if(entry.Value.buttonType == buttonTypes.upgradeSelect)
				{
					if(entry.Value.objectType == objectTypes.ape) {
						apeButtonController = entry.Value;
					}
					else if(entry.Value.objectType == objectTypes.player) {
						kokoButtonController = entry.Value;
					}
					else {
						entry.Value.gameObject.layer = 30;
					}
				}
	     	}
			
			// The kept controllers, both upgrade tabs, the unit buy button and the two amount
			// displays join layer 30. The upgrade-done hook puts all of these except the unit buy
			// button back on layer 25.
			apeButtonController.gameObject.layer = 30;
			kokoButtonController.gameObject.layer = 30;
			// buttonList is keyed by transform, and the upgrade tabs are looked up by their parent
			// transform here and in the hooks below.
			buttonList[PrefabManager.instance.upgradeTabActions.parent].gameObject.layer = 30;
			buttonList[PrefabManager.instance.upgradeTabUnits.parent].gameObject.layer = 30;
			PrefabManager.instance.sUnitBuyButton.gameObject.layer = 30;
			
			// upgradeDone stays off until the third upgrade-button hook turns it on. The unlock
			// button is switched off again by several of the hooks below.
			PrefabManager.instance.upgradeResetButton.DeActivateButton();
			PrefabManager.instance.upgradeDone.DeActivateButton();
			PrefabManager.instance.upgradeUnlockButton.DeActivateButton();
			
			PrefabManager.instance.upgradeLeafAmount.transform.parent.gameObject.layer = 30;
			PrefabManager.instance.upgradeAcornAmount.transform.parent.gameObject.layer = 30;
			
			//Make the leaf amount button prioritary to description if it lays ontop past the descriptions depth
			PrefabManager.instance.mapLeafAmountButton.thisMesh2.transform.localPosition = new Vector3(PrefabManager.instance.mapLeafAmountButton.thisMesh2.transform.localPosition.x,
				PrefabManager.instance.mapLeafAmountButton.thisMesh2.transform.localPosition.y, PrefabManager.instance.mapLeafAmountButton.thisMesh2.transform.localPosition.z-2);
			
			//Put upgrade picture in front of the description
			PrefabManager.instance.upgradeDetailsPortraitContainer.localPosition = new Vector3(PrefabManager.instance.upgradeDetailsPortraitContainer.localPosition.x,
				PrefabManager.instance.upgradeDetailsPortraitContainer.localPosition.y, PrefabManager.instance.upgradeDetailsPortraitContainer.localPosition.z-5);
			
			// First highlight of the upgrade button. It is pulsed and raised three times in all:
			// for the first press, again after the ape is selected and again after the actions
			// tab.
			PulsateButton(PrefabManager.instance.upgradeButtonController.thisMeshRenderer,true);
			// One-shot hook pattern used throughout. The current delegate is saved, the extra step
			// is appended with +=, and the step ends by assigning the saved delegate back, which
			// removes the step. Delegates are immutable, so that reassignment does not cut short
			// the invocation in progress, and the saved handler still runs first on this press.
			Procedure mapUpgradeButtonProcedure = PrefabManager.instance.mapUpgradeButton.onReleaseProcedure;
			PrefabManager.instance.mapUpgradeButton.onReleaseProcedure += delegate {
				// Opening the upgrade screen moves the tooltip window and the hand to layer 1 and
				// the fade to layer 25.
				GameManager.SetLayer(PrefabManager.instance.tooltipWindow.parent,1);
				GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture,1);
				GameManager.SetLayer(PrefabManager.instance.tooltipFade,25);
				PrefabManager.instance.mapUpgradeButton.onReleaseProcedure = mapUpgradeButtonProcedure;
			};
			
			PrefabManager.instance.upgradeButtonController.transform.localPosition = new Vector3(
				PrefabManager.instance.upgradeButtonController.transform.localPosition.x,
				PrefabManager.instance.upgradeButtonController.transform.localPosition.y,
				PrefabManager.instance.upgradeButtonController.transform.localPosition.z-2);
			
			// colorWhite marks the highlight here; the first upgrade hook sets colorNormal back.
			PrefabManager.instance.upgradeButtonController.thisMeshRenderer.material.color = colorWhite;
			
			// upgradeProcedure is one captured local shared by this hook and the two nested
			// upgrade hooks. Each nested hook refreshes it before appending, so each restore puts
			// back the delegate that was current when that hook was added.
			Procedure upgradeProcedure = PrefabManager.instance.upgradeButtonController.onReleaseProcedure;
			PrefabManager.instance.upgradeButtonController.onReleaseProcedure += delegate {
				// First upgrade press. It undoes the setup raises of the leaf mesh, the map
				// upgrade button and the upgrade button, then moves the highlight to the ape
				// select button.
				PrefabManager.instance.mapLeafAmountButton.thisMesh2.transform.localPosition = new Vector3(PrefabManager.instance.mapLeafAmountButton.thisMesh2.transform.localPosition.x,
				PrefabManager.instance.mapLeafAmountButton.thisMesh2.transform.localPosition.y, PrefabManager.instance.mapLeafAmountButton.thisMesh2.transform.localPosition.z+2);
				
				PrefabManager.instance.mapUpgradeButton.transform.localPosition = new Vector3(PrefabManager.instance.mapUpgradeButton.transform.localPosition.x,
				PrefabManager.instance.mapUpgradeButton.transform.localPosition.y, PrefabManager.instance.mapUpgradeButton.transform.localPosition.z+2);
				
				PrefabManager.instance.upgradeButtonController.transform.localPosition = new Vector3(PrefabManager.instance.upgradeButtonController.transform.localPosition.x,
				PrefabManager.instance.upgradeButtonController.transform.localPosition.y, PrefabManager.instance.upgradeButtonController.transform.localPosition.z+2);
				
				PulsateButton(PrefabManager.instance.upgradeButtonController.thisMeshRenderer,false);
				
				PrefabManager.instance.upgradeButtonController.thisMeshRenderer.material.color = colorNormal;
				
				PulsateButton(apeButtonController.thisMeshRenderer,true);
				// A localScale x of -1 mirrors the hand. The hand is placed at the target's world
				// position plus an offset, and the Vector2 cast drops z to 0. For example, an ape
				// button at (4, 2) puts the hand at (2.2, 0.3, 0).
				PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(-1,1,1);
				PrefabManager.instance.tooltipHandGesture.localPosition = (Vector2)(apeButtonController.transform.position)+new Vector2(-1.8f,-1.7f);
				
				apeButtonController.gameObject.layer = 25;
				apeButtonController.transform.localPosition = new Vector3(apeButtonController.transform.localPosition.x,
				apeButtonController.transform.localPosition.y, apeButtonController.transform.localPosition.z-2);
				
				// The upgrade button waits on layer 30 until the ape press puts it back on layer
				// 25.
				PrefabManager.instance.upgradeButtonController.gameObject.layer = 30;
				PrefabManager.instance.upgradeUnlockButton.DeActivateButton();
				
				PrefabManager.instance.upgradeButtonController.onReleaseProcedure = upgradeProcedure;
			};
			
			Procedure selectApeProcedure = apeButtonController.onReleaseProcedure;    
			// Ape press. It lowers the ape button, returns the highlight to the upgrade button and
			// attaches the second upgrade hook, which leads on to the actions tab.
			apeButtonController.onReleaseProcedure += delegate {
				apeButtonController.transform.localPosition = new Vector3(apeButtonController.transform.localPosition.x,
				apeButtonController.transform.localPosition.y, apeButtonController.transform.localPosition.z+2);
				
				PulsateButton(apeButtonController.thisMeshRenderer,false);
				apeButtonController.gameObject.layer = 30;
				
				PulsateButton(PrefabManager.instance.upgradeButtonController.thisMeshRenderer,true);
				
				PrefabManager.instance.upgradeButtonController.transform.localPosition = new Vector3(PrefabManager.instance.upgradeButtonController.transform.localPosition.x,
				PrefabManager.instance.upgradeButtonController.transform.localPosition.y, PrefabManager.instance.upgradeButtonController.transform.localPosition.z-2);
			
				PrefabManager.instance.upgradeButtonController.gameObject.layer = 25;
				PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(1,1,1);
				PrefabManager.instance.tooltipHandGesture.localPosition = (Vector2)PrefabManager.instance.upgradeButtonController.transform.position+new Vector2(2.3f,-1.7f);
				// By this point the first upgrade hook has restored the handler, so this captures
				// the handler without any tutorial step attached.
				upgradeProcedure = PrefabManager.instance.upgradeButtonController.onReleaseProcedure;
				PrefabManager.instance.upgradeButtonController.onReleaseProcedure += delegate {
					PrefabManager.instance.upgradeButtonController.transform.localPosition = new Vector3(PrefabManager.instance.upgradeButtonController.transform.localPosition.x,
					PrefabManager.instance.upgradeButtonController.transform.localPosition.y, PrefabManager.instance.upgradeButtonController.transform.localPosition.z+2);
				
					PulsateButton(PrefabManager.instance.upgradeButtonController.thisMeshRenderer,false);
				
					PrefabManager.instance.upgradeButtonController.gameObject.layer = 30;
					
					// The tab pulses its thisMesh2Renderer rather than thisMeshRenderer, and the
					// tab hook below stops that same renderer.
					PulsateButton(buttonList[PrefabManager.instance.upgradeTabActions.parent].thisMesh2Renderer,true);
					
					buttonList[PrefabManager.instance.upgradeTabActions.parent].transform.localPosition = new Vector3(buttonList[PrefabManager.instance.upgradeTabActions.parent].transform.localPosition.x,
					buttonList[PrefabManager.instance.upgradeTabActions.parent].transform.localPosition.y, buttonList[PrefabManager.instance.upgradeTabActions.parent].transform.localPosition.z-2);
					
					buttonList[PrefabManager.instance.upgradeTabActions.parent].gameObject.layer = 25;
					PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(-1,1,1);
					PrefabManager.instance.tooltipHandGesture.localPosition = (Vector2)PrefabManager.instance.upgradeTabActions.transform.position+new Vector2(-2.4f,-1.66f);
					
					PrefabManager.instance.upgradeUnlockButton.DeActivateButton();
					
					PrefabManager.instance.upgradeButtonController.onReleaseProcedure = upgradeProcedure;
				};
				
				PrefabManager.instance.upgradeUnlockButton.DeActivateButton();
				
				// Restoring here lets later ape presses behave normally while the upgrade hook
				// just added is still pending.
				apeButtonController.onReleaseProcedure = selectApeProcedure;
			};
			
			Procedure upgradeTabProcedure = buttonList[PrefabManager.instance.upgradeTabActions.parent].onReleaseProcedure;    
			// Actions-tab press. It undoes the portrait's -5 and the tab's -2, then highlights the
			// upgrade button a third time with a hook that ends on the done button.
			buttonList[PrefabManager.instance.upgradeTabActions.parent].onReleaseProcedure += delegate {
				// Push the arrow above the description
				PrefabManager.instance.upgradeDetailsPortraitContainer.localPosition = new Vector3(PrefabManager.instance.upgradeDetailsPortraitContainer.localPosition.x,
					PrefabManager.instance.upgradeDetailsPortraitContainer.localPosition.y, PrefabManager.instance.upgradeDetailsPortraitContainer.localPosition.z+5);
					
				buttonList[PrefabManager.instance.upgradeTabActions.parent].transform.localPosition = new Vector3(buttonList[PrefabManager.instance.upgradeTabActions.parent].transform.localPosition.x,
				buttonList[PrefabManager.instance.upgradeTabActions.parent].transform.localPosition.y, buttonList[PrefabManager.instance.upgradeTabActions.parent].transform.localPosition.z+2);
				
				PulsateButton(buttonList[PrefabManager.instance.upgradeTabActions.parent].thisMesh2Renderer,false);
				buttonList[PrefabManager.instance.upgradeTabActions.parent].gameObject.layer = 30;
				
				PulsateButton(PrefabManager.instance.upgradeButtonController.thisMeshRenderer,true);
				
				PrefabManager.instance.upgradeButtonController.transform.localPosition = new Vector3(PrefabManager.instance.upgradeButtonController.transform.localPosition.x,
				PrefabManager.instance.upgradeButtonController.transform.localPosition.y, PrefabManager.instance.upgradeButtonController.transform.localPosition.z-2);
				
				PrefabManager.instance.upgradeButtonController.gameObject.layer = 25;
				PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(1,1,1);
				PrefabManager.instance.tooltipHandGesture.localPosition = (Vector2)PrefabManager.instance.upgradeButtonController.transform.position+new Vector2(2.3f,-1.7f);
				upgradeProcedure = PrefabManager.instance.upgradeButtonController.onReleaseProcedure;
				PrefabManager.instance.upgradeButtonController.onReleaseProcedure += delegate {
					PrefabManager.instance.upgradeButtonController.transform.localPosition = new Vector3(PrefabManager.instance.upgradeButtonController.transform.localPosition.x,
					PrefabManager.instance.upgradeButtonController.transform.localPosition.y, PrefabManager.instance.upgradeButtonController.transform.localPosition.z+2);
					
					PulsateButton(PrefabManager.instance.upgradeButtonController.thisMeshRenderer,false);
					// The third upgrade press switches the upgrade button off entirely and
					// activates upgradeDone, which was deactivated at setup.
					PrefabManager.instance.upgradeButtonController.DeActivateButton();
					PrefabManager.instance.upgradeButtonController.gameObject.layer = 30;
					
					PrefabManager.instance.upgradeDone.ActivateButton();
					PulsateButton(PrefabManager.instance.upgradeDone.thisMeshRenderer,true);
					
					PrefabManager.instance.upgradeDone.transform.localPosition = new Vector3(PrefabManager.instance.upgradeDone.transform.localPosition.x,
					PrefabManager.instance.upgradeDone.transform.localPosition.y, PrefabManager.instance.upgradeDone.transform.localPosition.z-2);
				
					PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(-1,1,1);
					PrefabManager.instance.tooltipHandGesture.localPosition = (Vector2)PrefabManager.instance.upgradeDone.transform.position+new Vector2(-1.8f,-1.6f);
					
					PrefabManager.instance.upgradeButtonController.onReleaseProcedure = upgradeProcedure;
				};
				buttonList[PrefabManager.instance.upgradeTabActions.parent].onReleaseProcedure = upgradeTabProcedure;
			};
			Procedure upgradeDoneProcedure = PrefabManager.instance.upgradeDone.onReleaseProcedure;
			// The done hook is attached at setup but can only fire once the third upgrade hook has
			// activated upgradeDone. It starts step 3 before putting the upgrade-screen buttons
			// back on layer 25.
			PrefabManager.instance.upgradeDone.onReleaseProcedure += delegate {
				PulsateButton(PrefabManager.instance.upgradeDone.thisMeshRenderer,false);
				
				PrefabManager.instance.upgradeDone.transform.localPosition = new Vector3(PrefabManager.instance.upgradeDone.transform.localPosition.x,
				PrefabManager.instance.upgradeDone.transform.localPosition.y, PrefabManager.instance.upgradeDone.transform.localPosition.z+2);
				
				GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture,1);
				// Step 3 starts at once, so its skip check runs now and may carry the tutorial
				// further.
				DataManager.mapTutorial = 3;
				MapTutorialTooltip(3);
				
				apeButtonController.gameObject.layer = 25;
				kokoButtonController.gameObject.layer = 25;
				buttonList[PrefabManager.instance.upgradeTabActions.parent].gameObject.layer = 25;
				buttonList[PrefabManager.instance.upgradeTabUnits.parent].gameObject.layer = 25;
				PrefabManager.instance.upgradeLeafAmount.transform.parent.gameObject.layer = 25;
				PrefabManager.instance.upgradeAcornAmount.transform.parent.gameObject.layer = 25;
				// Unity's Invoke calls UpgradeTutorialButtons half a second later by name, so the
				// string must match a method on this component.
				Invoke("UpgradeTutorialButtons",0.5f);
				
				PrefabManager.instance.upgradeDone.onReleaseProcedure = upgradeDoneProcedure;
			};
		}
		else if(progress == 3)
		{
			// If you already have acron, skip acorn tutorial
			if(DataManager.acornAB != 0 ||
			   DataManager.acornAS != 0 ||
			   DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList,62)]["amount"] != 0)
			{
				// The step is skipped if either acorn counter is nonzero or the unlock entry found
				// for key 62 has a nonzero amount. The cap press below passes the same 62 to
				// SManager.Ba.
				DataManager.mapTutorial = 4;
				MapTutorialTooltip(4);
				return;
			}
			
			NewTooltip(26,true);
			
			// remove upgrade layer, for it will cover the shop button.
			if(PrefabManager.instance.mapUpgradeButton.buttonActive) {
				PrefabManager.instance.mapUpgradeButton.buttonActive = false;
				GameManager.SetLayer(PrefabManager.instance.mapUpgradeButton.notif, 1);
			}
			
			//Make the acorn amount button prioritary to the sTabs placement if they overlap
			PrefabManager.instance.sAAmount.transform.parent.gameObject.layer = 30;
			
			// The shop button is raised and switched on; its handler is replaced below rather than
			// appended to.
			PrefabManager.instance.mapShopButton.buttonActive = true;
			PrefabManager.instance.mapShopButton.transform.localPosition = new Vector3(
				PrefabManager.instance.mapShopButton.transform.localPosition.x,
				PrefabManager.instance.mapShopButton.transform.localPosition.y,
				PrefabManager.instance.mapShopButton.transform.localPosition.z-2);
			
			//Make the acorn amount button prioritary to the sDone placement if they overlap
			PrefabManager.instance.sDoneButton.DeActivateButton();
			
			// The map acorn display is raised for the shop visit, and the cap press lowers it
			// again.
			PrefabManager.instance.mapAcornAmount.transform.parent.localPosition = new Vector3(PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.x,
				PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.y, 
				PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.z-2);
				
			ButtonController playerCapButton = null;
			// Finds the player cap in the shop item list. The last matching entry is used, and the
			// code below expects one to exist.
			foreach (ButtonController entry in sItemList) {
				if(entry.objectType == objectTypes.playerCap) {
					playerCapButton = entry;
				}
			}
			PulsateButton(playerCapButton.thisMeshRenderer,true);
				
			//Make animal tab (and player cap tab) not clickable except for the one leading to the player cap
			ButtonController animalTab = null;
			// Every shop tab except the one with sCat u goes to layer 27 and is switched off. The
			// done hook later puts all tabs, this one included, on layer 25 and active.
			foreach(ButtonController entry in PrefabManager.instance.sTabsControllers) {
				if(entry.sCat == Scat.u) {
					animalTab = entry;
				}
				else {
					entry.gameObject.layer = 27;
					entry.buttonActive = false;
				}
			}
			
			Procedure mapShopButtonProcedure = PrefabManager.instance.mapShopButton.onReleaseProcedure;
			// This hook assigns with =, so the shop button's saved handler does not run on this
			// press. Instead the hook opens the shop window itself with ToggleSWindow and then
			// restores the saved handler.
			PrefabManager.instance.mapShopButton.onReleaseProcedure = delegate {
				PrefabManager.instance.mapShopButton.transform.localPosition = new Vector3(
				PrefabManager.instance.mapShopButton.transform.localPosition.x,
				PrefabManager.instance.mapShopButton.transform.localPosition.y,
				PrefabManager.instance.mapShopButton.transform.localPosition.z+2);
				instance.ToggleSWindow(Scat.i,-1,true,true);
				GameManager.SetLayer(PrefabManager.instance.tooltipWindow.parent,1);
				GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture,1);
				GameManager.SetLayer(PrefabManager.instance.tooltipFade,25);
				PrefabManager.instance.mapShopButton.onReleaseProcedure = mapShopButtonProcedure;
			};
			
			Procedure animalTabProcedure = animalTab.onReleaseProcedure;
			// Animal tab press. The tab is left on layer 25 but switched off, and the hand moves 2
			// units right of the cap's mesh.
			animalTab.onReleaseProcedure += delegate {
				animalTab.gameObject.layer = 25;
				animalTab.buttonActive = false;
				PrefabManager.instance.tooltipHandGesture.localPosition = (Vector2)playerCapButton.thisMesh.transform.position+new Vector2(2.0f,0f);
				animalTab.onReleaseProcedure = animalTabProcedure;
			};
			
			Procedure sItemProcedure = playerCapButton.onReleaseProcedure;
			// The cap press also replaces the saved handler for one press. It buys through
			// SManager.Ba with the arguments shown, switches the cap button off, and moves the
			// highlight and the hand to the done button.
			playerCapButton.onReleaseProcedure = delegate {
				PrefabManager.instance.mapAcornAmount.transform.parent.localPosition = new Vector3(PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.x,
				PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.y, 
				PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.z+2);
				
				PulsateButton(playerCapButton.thisMeshRenderer,false);
				// Every material on the cap is reset to colorNormal, not only the first one.
				foreach(Material mat in playerCapButton.thisMeshRenderer.materials) {
					mat.color = colorNormal;
				}
				
				SManager.Ba(12,62,playerCapButton,true);
				playerCapButton.buttonActive = false;
				
				PrefabManager.instance.sDoneButton.ActivateButton();
				PulsateButton(PrefabManager.instance.sDoneButton.thisMeshRenderer,true);
				
				PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(-1,1,1);
				PrefabManager.instance.tooltipHandGesture.localPosition = (Vector2)PrefabManager.instance.sDoneButton.transform.position+new Vector2(-2f,-1.6f);
				
				PrefabManager.instance.sDoneButton.transform.localPosition = new Vector3(
				PrefabManager.instance.sDoneButton.transform.localPosition.x,
				PrefabManager.instance.sDoneButton.transform.localPosition.y,
				PrefabManager.instance.sDoneButton.transform.localPosition.z-2);
				
				playerCapButton.onReleaseProcedure = sItemProcedure;
			};
			
			Procedure sDoneButton = PrefabManager.instance.sDoneButton.onReleaseProcedure;
			// Done press. It restores the acorn display layer, the tabs and the hand, and starts
			// step 4 before switching the other shop items back on.
			PrefabManager.instance.sDoneButton.onReleaseProcedure += delegate {
				PrefabManager.instance.sAAmount.transform.parent.gameObject.layer = 25;
				PrefabManager.instance.sDoneButton.transform.localPosition = new Vector3(
				PrefabManager.instance.sDoneButton.transform.localPosition.x,
				PrefabManager.instance.sDoneButton.transform.localPosition.y,
				PrefabManager.instance.sDoneButton.transform.localPosition.z+2);
				
				GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture,1);
				
				PulsateButton(PrefabManager.instance.sDoneButton.thisMeshRenderer,false);
				foreach (ButtonController entry in PrefabManager.instance.sTabsControllers) {
					entry.gameObject.layer = 25;
					entry.buttonActive = true;
				}
				DataManager.mapTutorial = 4;
				MapTutorialTooltip(4);
				// Only items under sWindow other than the cap are reactivated and unfaded; entries
				// elsewhere in sItemList are left as they are.
				foreach (ButtonController entry in sItemList) {
					if(entry.transform.IsChildOf(PrefabManager.instance.sWindow) && entry.objectType != objectTypes.playerCap) {
						entry.ActivateButton();
						entry.sItemFade(false);
					}
				}
				
				PrefabManager.instance.sDoneButton.onReleaseProcedure = sDoneButton;
			};
		}
		else if(progress == 4)
		{
			// Step 4 is skipped when the unlock entry found for key 65 has a nonzero amount.
			if(DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList,65)]["amount"] != 0)
			{
				DataManager.mapTutorial = 5;
				MapTutorialTooltip(5);
				return;
			}
			
			NewTooltip(28,true);
			
			// Disable all buttons
			if (PrefabManager.instance.mapShopButton.buttonActive) PrefabManager.instance.mapShopButton.buttonActive = false;
			if (PrefabManager.instance.mapUpgradeButton.buttonActive) {
				PrefabManager.instance.mapUpgradeButton.buttonActive = false;
				GameManager.SetLayer(PrefabManager.instance.mapUpgradeButton.notif, 1);
			}
			
			// The buy-unlock button is switched on, with guiMaterial as its shared material, while
			// the shop and upgrade buttons are off.
			PrefabManager.instance.buyUnlockMapButton.buttonActive = true;
			PrefabManager.instance.buyUnlockMapButton.thisMeshRenderer.sharedMaterial = PrefabManager.instance.guiMaterial;
			PrefabManager.instance.buyUnlockMapButton.transform.localPosition = new Vector3(
				PrefabManager.instance.buyUnlockMapButton.transform.localPosition.x,
				PrefabManager.instance.buyUnlockMapButton.transform.localPosition.y,
				PrefabManager.instance.buyUnlockMapButton.transform.localPosition.z-2);
				
			PrefabManager.instance.mapAcornAmount.transform.parent.localPosition = new Vector3(PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.x,
				PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.y, 
				PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.z-2);
			
			// The item's child named CloseButton is hidden for this step, and the item hook shows
			// it again. Transform.Find returns null if no child has that name.
			Transform closeButton = PrefabManager.instance.buyUnlockMapItem.transform.Find("CloseButton");
			closeButton.gameObject.SetActive(false);
			
			Procedure unlockMapProcedure = PrefabManager.instance.buyUnlockMapButton.onReleaseProcedure;
			// Replaces the handler for one press. It puts the item's hierarchy on layer 26 and
			// makes 26 the button layer, and it routes the back button to the item's close
			// control. It then lowers the button, hides the tooltip window and head, and places
			// the hand beside the item at z -3.
			PrefabManager.instance.buyUnlockMapButton.onReleaseProcedure = delegate {
				instance.buttonLayer = GameManager.layerButtons;
				instance.dragLayer = 40;
				GameManager.SetLayer(PrefabManager.instance.buyUnlockMapItem.transform,26);
				instance.buttonLayer = 26;
				instance.backButtonProcedure = delegate {
					PrefabManager.instance.buyUnlockMapItemClose.OnRelease(true);
				};
				PrefabManager.instance.buyUnlockMapButton.transform.localPosition = new Vector3(PrefabManager.instance.buyUnlockMapButton.transform.localPosition.x,
				PrefabManager.instance.buyUnlockMapButton.transform.localPosition.y, 
				PrefabManager.instance.buyUnlockMapButton.transform.localPosition.z+2);
				PrefabManager.instance.buyUnlockMapButton.buttonActive = false;
				GameManager.SetLayer(PrefabManager.instance.tooltipWindow,1);
				GameManager.SetLayer(PrefabManager.instance.tooltipHead,1);
				PrefabManager.instance.tooltipFade.gameObject.layer = 25;
				PrefabManager.instance.tooltipHandGesture.localPosition = new Vector3(PrefabManager.instance.buyUnlockMapItem.transform.position.x+2.3f,PrefabManager.instance.buyUnlockMapItem.transform.position.y-0.5f,-3);
				PrefabManager.instance.buyUnlockMapButton.onReleaseProcedure = unlockMapProcedure;
			};
			
			Procedure unlockItemProcedure = PrefabManager.instance.buyUnlockMapItem.onReleaseProcedure;
			// Item press. It buys through SManager.Ba with the item's own objectKind and
			// objectType, closes the confirm window, shows the close button and returns
			// buttonLayer to GameManager.layerButtons. It records step 5 and shows tooltip 34 but
			// does not call step 5, so step 5 starts on a later call that passes that value.
			PrefabManager.instance.buyUnlockMapItem.onReleaseProcedure = delegate {
				PrefabManager.instance.mapAcornAmount.transform.parent.localPosition = new Vector3(PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.x,
				PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.y, 
				PrefabManager.instance.mapAcornAmount.transform.parent.localPosition.z+2);
				
				SManager.Ba((int)PrefabManager.instance.buyUnlockMapItem.objectKind,(int)PrefabManager.instance.buyUnlockMapItem.objectType,PrefabManager.instance.buyUnlockMapItem,true);
				ToggleSConfirmWindow(false,PrefabManager.instance.buyUnlockMapItem,-1,-1,0);
				closeButton.gameObject.SetActive(true);
				GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture,1);
				instance.buttonLayer = GameManager.layerButtons;
				NewTooltip(34,true);
				DataManager.mapTutorial = 5;
				
				PrefabManager.instance.buyUnlockMapItem.onReleaseProcedure = unlockItemProcedure;
			};
		}
		else if(progress == 5)
		{	
			// Looks up the achievement entries for values 0 and 1. When both indices fall inside
			// achievementStatus, the tutorial ends unless both statuses equal 1 and both
			// AchieveManager buttons and their meshes exist; for example, statuses 1 and 0 end it
			// here. If either index is out of range, the check is skipped and the step runs.
			int index1 = GameManager.IndexOfInt(AchieveManager.achievementList,0);
			int index2 = GameManager.IndexOfInt(AchieveManager.achievementList,1);
			if(AchieveManager.achievementStatus.Length > index1
			&& AchieveManager.achievementStatus.Length > index2) {
				if(AchieveManager.achievementStatus[index1] != 1
				|| AchieveManager.achievementStatus[index2] != 1
				|| AchieveManager.instance.closeButton == null
				|| AchieveManager.instance.closeButton.thisMesh == null
				|| AchieveManager.instance.claimAcceptButton == null
				|| AchieveManager.instance.claimAcceptButton.thisMesh == null) {
					DataManager.mapTutorial = 0;
					MapTutorialButtonsReset();
					return;
				}
			}
			
			AchieveManager.CheckAStatus(0);
			
			NewTooltip(35,true);
			
			// Disable all buttons
			if (PrefabManager.instance.mapShopButton.buttonActive) PrefabManager.instance.mapShopButton.buttonActive = false;
			if (PrefabManager.instance.mapUpgradeButton.buttonActive) {
				PrefabManager.instance.mapUpgradeButton.buttonActive = false;
				GameManager.SetLayer(PrefabManager.instance.mapUpgradeButton.notif, 1);
			}
			if (PrefabManager.instance.buyUnlockMapButton.buttonActive) PrefabManager.instance.buyUnlockMapButton.buttonActive = false;
			
			PrefabManager.instance.mapAchievementButton.buttonActive = true;
			GameManager.SetLayer(PrefabManager.instance.mapAchievementButton.notif, 25);
			PrefabManager.instance.mapAchievementButton.AchievementNotification();
			
			PrefabManager.instance.mapAchievementButton.transform.localPosition = new Vector3(PrefabManager.instance.mapAchievementButton.transform.localPosition.x,
				PrefabManager.instance.mapAchievementButton.transform.localPosition.y, 
				PrefabManager.instance.mapAchievementButton.transform.localPosition.z-2);
			// claimAccept stays off and close stays deactivated until the hooks below turn them
			// on.
			AchieveManager.instance.claimAcceptButton.buttonActive = false;
			AchieveManager.instance.closeButton.DeActivateButton();
			
			// Both are filled by the achievement button hook. The claim-accept hook attached below
			// reads aApeButton, so the achievement button must be pressed before claim accept.
			ButtonController aTutorialButton = null;
			ButtonController aApeButton = null;
			
			Procedure aToggleProcedure = PrefabManager.instance.mapAchievementButton.onReleaseProcedure;
			PrefabManager.instance.mapAchievementButton.onReleaseProcedure += delegate {
				GameManager.SetLayer(PrefabManager.instance.tooltipWindow.parent,1);
				GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture,1);
				GameManager.SetLayer(PrefabManager.instance.tooltipFade,25);
				PrefabManager.instance.mapAchievementButton.transform.localPosition = new Vector3(PrefabManager.instance.mapAchievementButton.transform.localPosition.x,
				PrefabManager.instance.mapAchievementButton.transform.localPosition.y, 
				PrefabManager.instance.mapAchievementButton.transform.localPosition.z+2);
				
				// Among achievement items, aType 0 is kept for the first claim. aType 1 is kept
				// for the second claim and switched off for now, and every other item is switched
				// off.
				foreach(KeyValuePair<Transform,ButtonController> entry in buttonList) {
         			if(entry.Value.buttonType == buttonTypes.aItem) {
						if(entry.Value.aType == 0) {
							aTutorialButton = entry.Value;
						}
						else if(entry.Value.aType == 1) {
							aApeButton = entry.Value;
							aApeButton.buttonActive = false;
						}
						else {
							entry.Value.buttonActive = false;
						}
					}
	     		}
			
				// Be sure to have enough acorns for free double
				PulsateButton(aTutorialButton.thisMesh4Renderer,true);
				
				Procedure aTutorialProcedure = aTutorialButton.onReleaseProcedure;
				// First claim. doubleFree is deactivated and acornAC is raised by the shortfall
				// below 20; for example, acornAmount 7 adds 13. UpdateAcornAmount(true) then
				// refreshes the amount, and the hand moves to doublePay.
				aTutorialButton.onReleaseProcedure += delegate {
					AchieveManager.instance.doubleFreeButton.DeActivateButton();
					if(DataManager.acornAmount < 20)
					{
						DataManager.acornAC += 20-DataManager.acornAmount;
						DataManager.instance.UpdateAcornAmount(true);
					}
					PulsateButton(aTutorialButton.thisMesh4Renderer,false);
					PulsateButton(AchieveManager.instance.doublePayButton.thisMeshRenderer,true);
					PrefabManager.instance.tooltipHandGesture.localPosition = new Vector3(AchieveManager.instance.doublePayButton.transform.position.x+1.8f,
						AchieveManager.instance.doublePayButton.transform.position.y-1.6f,-3);
					aTutorialButton.onReleaseProcedure = aTutorialProcedure;
				};
				
				Procedure aDoubleProcedure = AchieveManager.instance.doublePayButton.onReleaseProcedure;
				// This doublePay hook has no restore of its own. It stays attached for both claims
				// and is put back only by the second claim-accept hook. Each press gives the
				// button its dark materials and switches claimAccept on.
				AchieveManager.instance.doublePayButton.onReleaseProcedure += delegate {
					PulsateButton(AchieveManager.instance.doublePayButton.thisMeshRenderer,false);
					AchieveManager.instance.doublePayButton.thisMeshRenderer.sharedMaterials = AchieveManager.instance.doublePayButton.thisMeshDarkMaterials;
					AchieveManager.instance.claimAcceptButton.buttonActive = true;
					PulsateButton(AchieveManager.instance.claimAcceptButton.thisMeshRenderer,true);
					PrefabManager.instance.tooltipHandGesture.localPosition = new Vector3(AchieveManager.instance.claimAcceptButton.transform.position.x+1.8f,
						AchieveManager.instance.claimAcceptButton.transform.position.y-1.6f,-3);
				};
				
				Procedure aApeProcedure = aApeButton.onReleaseProcedure;
				// Second claim, on the aType 1 item. It repeats the top-up and the doublePay
				// highlight and switches claimAccept off until doublePay is pressed again. It also
				// attaches a second claim-accept hook that leads to the close button.
				aApeButton.onReleaseProcedure += delegate {
					AchieveManager.instance.doubleFreeButton.DeActivateButton();
					if(DataManager.acornAmount < 20)
					{
						DataManager.acornAC += 20-DataManager.acornAmount;
						DataManager.instance.UpdateAcornAmount(true);
					}
					PulsateButton(aApeButton.thisMesh4Renderer,false);
					PulsateButton(AchieveManager.instance.doublePayButton.thisMeshRenderer,true);
					PrefabManager.instance.tooltipHandGesture.localPosition = new Vector3(AchieveManager.instance.doublePayButton.transform.position.x+1.8f,
						AchieveManager.instance.doublePayButton.transform.position.y-1.6f,-3);
					AchieveManager.instance.claimAcceptButton.buttonActive = false;
					
					// This captures the handler after the first claim-accept hook has restored
					// itself, so it holds no tutorial step.
					Procedure aAcceptProcedure2 = AchieveManager.instance.claimAcceptButton.onReleaseProcedure;
					AchieveManager.instance.claimAcceptButton.onReleaseProcedure += delegate {
						PulsateButton(AchieveManager.instance.claimAcceptButton.thisMeshRenderer,false);
						AchieveManager.instance.closeButton.ActivateButton();
						PulsateButton(AchieveManager.instance.closeButton.thisMeshRenderer,true);
						AchieveManager.instance.closeButton.transform.localPosition = new Vector3(AchieveManager.instance.closeButton.transform.localPosition.x,
						AchieveManager.instance.closeButton.transform.localPosition.y, 
						AchieveManager.instance.closeButton.transform.localPosition.z-2);
						PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(-1,1,1);
						PrefabManager.instance.tooltipHandGesture.localPosition = new Vector3(AchieveManager.instance.closeButton.transform.position.x-1.9f,
							AchieveManager.instance.closeButton.transform.position.y-1.7f,-10);
						// The hand went to layer 1 when the achievement window opened; it returns
						// to layer 25 here for the final highlight on the close button.
						GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture,25);
						AchieveManager.instance.doublePayButton.onReleaseProcedure = aDoubleProcedure;
						AchieveManager.instance.claimAcceptButton.onReleaseProcedure = aAcceptProcedure2;
					};
					
					aApeButton.onReleaseProcedure = aApeProcedure;
				};
				
				PrefabManager.instance.mapAchievementButton.onReleaseProcedure = aToggleProcedure;
			};
			
			Procedure aAcceptProcedure = AchieveManager.instance.claimAcceptButton.onReleaseProcedure;
			// First claim-accept hook, attached at setup. It fires on the first accept after
			// doublePay, switches the ape item on and moves the highlight to it.
			AchieveManager.instance.claimAcceptButton.onReleaseProcedure += delegate {
				PulsateButton(AchieveManager.instance.claimAcceptButton.thisMeshRenderer,false);
				aApeButton.buttonActive = true;
				PulsateButton(aApeButton.thisMesh4Renderer,true);
				PrefabManager.instance.tooltipHandGesture.localPosition = (Vector2)aApeButton.thisMesh4.transform.position+new Vector2(1.8f,-1.6f);
				AchieveManager.instance.claimAcceptButton.onReleaseProcedure = aAcceptProcedure;
			};
			
			Procedure aDoneProcedure = AchieveManager.instance.closeButton.onReleaseProcedure;
			// Close press ends the tutorial. It sets the step counter to 0, resets the map buttons
			// and calls ShowContinueHere.
			AchieveManager.instance.closeButton.onReleaseProcedure += delegate {
				AchieveManager.instance.closeButton.transform.localPosition = new Vector3(AchieveManager.instance.closeButton.transform.localPosition.x,
				AchieveManager.instance.closeButton.transform.localPosition.y, AchieveManager.instance.closeButton.transform.localPosition.z+2);
				PulsateButton(AchieveManager.instance.closeButton.thisMeshRenderer,false);
				GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture,1);
				DataManager.mapTutorial = 0;
				MapTutorialButtonsReset();
				ShowContinueHere();
				AchieveManager.instance.closeButton.onReleaseProcedure = aDoneProcedure;
			};
		}
		else {
			// Any progress value outside 1 to 5, including 0, ends the tutorial the same way the
			// step 5 close press does.
			DataManager.mapTutorial = 0;
			MapTutorialButtonsReset();
		}
	}
}
