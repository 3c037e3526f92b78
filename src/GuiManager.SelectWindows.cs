/*
 * Builds and runs the two selection screens shown before a level: a unit window and an action
 * window, each a grid of pickable buttons, with a bottom bar of slots holding the picks. The
 * create methods lay out the grids from the DataManager order arrays, build the slot bars, and
 * restore saved picks through SetOldUnitSelect/SetOldActionSelect. The add and remove methods keep
 * DataManager.selectedUnits/selectedActions, the per-window button tables and the continue
 * button's state in step. ToggleSelectWindow swaps the visible window using the shared showing
 * flags, and the back and continue handlers either route through it or leave the screen.
 * CreateUnitBar builds the in-level unit bar from the saved unit picks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GuiManager : MonoBehaviour {
	
	//Toggle unit-select/action-select window
	private IEnumerator ToggleSelectWindow () {
		// buttonLayer stays at none for the whole transition and is set back to
		// GameManager.layerButtons only at the end of either branch.
		buttonLayer = (int)guiLayer.none;
		
		// The first branch brings in the unit window when it exists and is hidden. Otherwise the
		// action window is brought in, which also covers the case where no unit window was built.
		if (unitSelectWindow != null && !unitSelectWindowShowing) {
			if (unitSelectedButtons != null) {
				// The continue button is enabled only if this window's bar already holds a pick.
				SelectedButtonsStatus(unitSelectedButtons);
			}
			
			// The shared top and bottom bars are shown once; the flag stops later toggles from
			// replaying their show animation.
			if (!selectTopBarShowing) {
				if (selectBottomBar != null) {
					selectBottomBar.GetComponent<Animation>().Play("BottomBarShow");
				}
				if (selectTopBar != null) {
					selectTopBar.GetComponent<Animation>().Play("TopBarShow");
				}
				selectTopBarShowing = true;
			}
			
			// The action window is hidden first, and the wait lasts its full hide clip, so the
			// unit window does not start showing until the other has finished leaving.
			if (actionSelectWindow != null && actionSelectWindowShowing) {
				actionSelectWindow.GetComponent<Animation>().Play("SmallWindowHide");
				if (actionSelectBar != null) {
					actionSelectBar.GetComponent<Animation>().Play("BottomBarHide");
				}
				
				yield return new WaitForSeconds(actionSelectWindow.GetComponent<Animation>()["SmallWindowHide"].clip.length);
				actionSelectWindowShowing = false;
			}
			
			if (unitSelectWindow != null) {
				unitSelectWindow.GetComponent<Animation>().Play("SmallWindowShow");
				if (unitSelectBar != null) {
					unitSelectBar.GetComponent<Animation>().Play("BottomBarShow");
				}
			}
			
			unitSelectWindowShowing = true;
			
			// The wait is the show clip length minus 0.30s, so a 1.0s clip waits 0.70s. The
			// tooltip check and input come back slightly before the animation ends.
			yield return new WaitForSeconds(unitSelectWindow.GetComponent<Animation>()["SmallWindowShow"].clip.length-0.30f);
			
			// Tooltip 15 is raised only while its status is 0, more than one unit is unlocked in
			// the window, and the second pick slot is still empty.
			if (DataManager.tooltipStatus[15] == 0 && activeUnitButtonTable.Count > 1 && DataManager.selectedUnits.Length > 1 && DataManager.selectedUnits[1] == 0) {
				NewTooltip(15, false);
			}
			
			buttonLayer = GameManager.layerButtons;
			
		} else if (unitSelectWindow == null || unitSelectWindowShowing) {
			if (actionSelectedButtons != null) {
				SelectedButtonsStatus(actionSelectedButtons);
			}
			
			if (!selectTopBarShowing) {
				if (selectBottomBar != null) {
					selectBottomBar.GetComponent<Animation>().Play("BottomBarShow");
				}
				if (selectTopBar != null) {
					selectTopBar.GetComponent<Animation>().Play("TopBarShow");
				}
				selectTopBarShowing = true;
			}
			
			if (unitSelectWindow != null) {
				unitSelectWindow.GetComponent<Animation>().Play("SmallWindowHide");
				if (unitSelectBar != null) {
					unitSelectBar.GetComponent<Animation>().Play("BottomBarHide");
				}
				
				// Same ordering as the other branch: the unit window's hide clip plays out in full
				// before the action window shows.
				yield return new WaitForSeconds(unitSelectWindow.GetComponent<Animation>()["SmallWindowHide"].clip.length);
				unitSelectWindowShowing = false;
			}
			
			if (actionSelectWindow != null) {
				actionSelectWindow.GetComponent<Animation>().Play("SmallWindowShow");
				if (actionSelectBar != null) {
					actionSelectBar.GetComponent<Animation>().Play("BottomBarShow");
				}
				
				actionSelectWindowShowing = true;
				
				// This shortened wait only happens when an action window exists; without one, the
				// tooltip check follows immediately.
				yield return new WaitForSeconds(actionSelectWindow.GetComponent<Animation>()["SmallWindowShow"].clip.length-0.30f);
			}
			
			
			if (DataManager.tooltipStatus[16] == 0 && activeActionButtonTable.Count > 1 && DataManager.selectedActions.Length > 1 && DataManager.selectedActions[1] == 0) {
				NewTooltip(16, false);
			}
			
			buttonLayer = GameManager.layerButtons;
		} 
		
		yield break;
	}
	
	//Status of buttons in selected button window
	private void SelectedButtonsStatus(Transform selectedButtons) {
		// buttonList is keyed by the continue button's Transform. The button is activated when the
		// given container has any child and deactivated when it is empty.
		if (selectedButtons.childCount > 0) {
			if (buttonList.ContainsKey(selectContinueButton)) {
				buttonList[selectContinueButton].ActivateButton();
			}
		} else {
			if (buttonList.ContainsKey(selectContinueButton)) {
				buttonList[selectContinueButton].DeActivateButton();
			} 
		}
	}
	
	//Back button function for select windows
	internal void SelectWindowBack() {
		// Any open tooltip is closed, and the tooltip arrow is moved from layer 26 back to layer 1
		// before navigating.
		if (instance.tooltipShowing) {
			instance.HideTooltip();
		}
		if (PrefabManager.instance.tooltipArrow.gameObject.layer == 26) {
			GameManager.SetLayer(PrefabManager.instance.tooltipArrow, 1);
		}
		
		// From the unit window, or when no unit window exists, back leaves for the map menu. From
		// the action window it toggles back to the unit window. With neither flag set, nothing
		// happens.
		if (unitSelectWindow == null || unitSelectWindowShowing) {
			GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("MapMenu"));
		} else if (actionSelectWindowShowing) {
			StartCoroutine(ToggleSelectWindow());
		}
	}
	
	//Continue button function for select windows
	internal IEnumerator SelectWindowContinue() {
		// Continue on the action window, or when there is none, leaves the select screen. From the
		// unit window it toggles to the action window instead.
		if (actionSelectWindow == null || actionSelectWindowShowing) {
			if (selectBottomBar != null) {
				selectBottomBar.GetComponent<Animation>().Play("BottomBarHide");
			}
			if (selectTopBar != null) {
				selectTopBar.GetComponent<Animation>().Play("TopBarHide");
			}
			selectTopBarShowing = false;
			
			// Only one window is hidden: the action window if it and its bar exist, otherwise the
			// unit window.
			if (actionSelectWindow != null && actionSelectBar != null) {
				actionSelectWindow.GetComponent<Animation>().Play("SmallWindowHide");
				actionSelectBar.GetComponent<Animation>().Play("BottomBarHide");
				actionSelectWindowShowing = false;
			} else if (unitSelectWindow != null && unitSelectBar != null) {
				unitSelectWindow.GetComponent<Animation>().Play("SmallWindowHide");
				unitSelectBar.GetComponent<Animation>().Play("BottomBarHide");
				unitSelectWindowShowing = false;
			}
			
			// After a fixed 0.20s, the loading-screen coroutine is awaited, so SaveData and
			// LevelUI run only after it completes.
			yield return new WaitForSeconds(0.20f);
			
			yield return StartCoroutine(ToggleLoadingScreen());
			DataManager.instance.SaveData();
			
			LevelUI();
		} else {
			StartCoroutine(ToggleSelectWindow());
		}
		
		yield break;
	}
	
	//SELECT WINDOW GUI CREATION FUNCTIONS
	//
	// UNITS
	//
	//
	private void CreateUnitSelectWindow() {
		// An empty container is placed at selectWindowStartPos.x and topBarPos.y under this GUI,
		// and the window prefab is parented inside it.
		Transform selScr = new GameObject("UnitSelectContainer").transform;
		selScr.position = new Vector3(selectWindowStartPos.x, topBarPos.y, 0);
		selScr.parent = thisTransform;
		unitSelectWindow = (Transform)Instantiate(PrefabManager.instance.selectWindow, PrefabManager.instance.selectWindow.position, Quaternion.identity);
		unitSelectWindow.parent = selScr;
		
		Transform titleText = unitSelectWindow.Find("fontTitle");
		titleText.GetComponent<Renderer>().material.color = colorBrownDark;
		TextMesh titleTextMesh = titleText.GetComponent<TextMesh>();
		titleTextMesh.text = TextManager.GetText("choose animals"); 
		// Chinese titles get unit scale, a smaller character size and tighter line spacing.
		if (DataManager.language == languages.cn) {
			titleTextMesh.transform.localScale = new Vector3(1, 1, 1);
			titleTextMesh.characterSize = 0.17f;
			titleTextMesh.lineSpacing = 0.9f;
		}
		
		Transform selectButtons = unitSelectWindow.Find("SelectButtons");
		Vector3 vec;
		
		float localBarX = 0;
		float localBarY = 0;
		
		int unitPosition = 0;
		// Cleared before rebuilding because every unlocked unit is added again below under its id.
		activeUnitButtonTable.Clear();
		
		//Go through the unitOrder, create the units you have in that order
		//Also create empty ones for locked or missing units
		for (int u = 1; u < DataManager.unitOrder.Length; u++) {
			// unitPosition indexes the parallel lists unitDataList and unitButtonList for this
			// unit id.
			unitPosition = GameManager.IndexOfInt(DataManager.unitList, DataManager.unitOrder[u]);
			// Each button is centred half a prefab width right of the running column offset and
			// one prefab height below the running row offset. It is set 0.01 in front of the
			// container.
			vec = new Vector3(selectButtons.position.x + (localBarX + PrefabManager.instance.unitButtonEmpty.localScale.x / 2), selectButtons.position.y + (localBarY - PrefabManager.instance.unitButtonEmpty.localScale.y), selectButtons.position.z - 0.01f);
			// Units with lv above 0 get a live button, recorded under their id for the bar
			// methods. Others get a darkened copy with a lock icon just in front, on layer 25 like
			// the empty slots, but only if a button prefab exists for them.
			if (DataManager.unitDataList[unitPosition]["lv"] > 0) {
				Transform newUnit = CreateUnitButton(DataManager.unitOrder[u], buttonTypes.unitSelect, vec, 0);
				newUnit.parent = selectButtons;
				activeUnitButtonTable.Add(DataManager.unitOrder[u], newUnit);
			} else if (unitButtonList[unitPosition] != null) {
				// Lock previews in unit/action select windows: full black icons with a lock
				lockedSelect = (Transform)Instantiate(unitButtonList[unitPosition], vec, Quaternion.identity);
				lockedSelect.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.guiMaterialOpaqueDark;
				lockedSelect.GetComponent<Renderer>().material.color = colorSelectButtonLock;
				lockedSelect.parent = selectButtons;
				lockedSelect.gameObject.layer = 25;
				
				lockedIcon = (Transform)Instantiate(PrefabManager.instance.lockedIcon, new Vector3(vec.x, vec.y, vec.z - 0.01f), Quaternion.identity);
				lockedIcon.parent = selectButtons;
				lockedIcon.gameObject.layer = 25;
			}
			
			localBarX += selectButtonMarginX;
			// Wraps to a new row once the running x passes 5 units; with the margin of 1.85 this puts
			// 3 buttons on a row (0, 1.85, 3.7, then 5.55 wraps).
			if ( localBarX > 5 ) {
				localBarX = 0;
				localBarY -= selectButtonMarginY;
			}
		}
	}
	
	//ACTIONS
	//
	//
	private void CreateActionSelectWindow() {
		Transform selScr = new GameObject("ActionSelectContainer").transform;
		selScr.position = new Vector3(selectWindowStartPos.x, topBarPos.y, 0);
		selScr.parent = thisTransform;
		actionSelectWindow = (Transform)Instantiate(PrefabManager.instance.selectWindow, PrefabManager.instance.selectWindow.position, Quaternion.identity);
		actionSelectWindow.parent = selScr;
		
		Transform titleText = actionSelectWindow.Find("fontTitle");
		titleText.GetComponent<Renderer>().material.color = colorBrownDark;
		TextMesh titleTextMesh = titleText.GetComponent<TextMesh>();
		titleTextMesh.text = TextManager.GetText("choose skills"); 
		if (DataManager.language == languages.cn) {
			titleTextMesh.transform.localScale = new Vector3(1, 1, 1);
			titleTextMesh.characterSize = 0.17f;
			titleTextMesh.lineSpacing = 0.9f;
		}
		
		Transform selectButtons = actionSelectWindow.Find("SelectButtons");
		Vector3 vec;
		
		float localBarX = 0;
		float localBarY = 0;
		
		
		int actionPosition = 0;
		activeActionButtonTable.Clear();
		
		// Same grid logic as the unit window, over actionOrder from index 0.
		for ( int a = 0; a < DataManager.actionOrder.Length; a++ ) {
			actionPosition = GameManager.IndexOfInt(DataManager.actionList, DataManager.actionOrder[a]);
			vec = new Vector3(selectButtons.position.x + (localBarX + PrefabManager.instance.unitButtonEmpty.localScale.x / 2), selectButtons.position.y + (localBarY - PrefabManager.instance.unitButtonEmpty.localScale.y), selectButtons.position.z - 0.01f);
			if ( DataManager.actionDataList[actionPosition]["lv"] > 0) {
				Transform newAction = CreateActionButton(DataManager.actionOrder[a], buttonTypes.actionSelect, vec, 0);
				newAction.parent = selectButtons;
				activeActionButtonTable.Add(DataManager.actionOrder[a], newAction);
			} else if (actionButtonList[actionPosition] != null) {
				// Lock previews in unit/action select windows: full black icons with a lock
				lockedSelect = (Transform)Instantiate(actionButtonList[actionPosition], vec, Quaternion.identity);
				lockedSelect.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.guiMaterialOpaqueDark;
				lockedSelect.GetComponent<Renderer>().material.color = colorSelectButtonLock;
				lockedSelect.parent = selectButtons;
				lockedSelect.gameObject.layer = 25;
				
				lockedIcon = (Transform)Instantiate(PrefabManager.instance.lockedIcon, new Vector3(vec.x, vec.y, vec.z - 0.01f), Quaternion.identity);
				lockedIcon.parent = selectButtons;
				lockedIcon.gameObject.layer = 25;
			}
			
			localBarX += selectButtonMarginX;
			// Same row wrap as the unit grid.
			if ( localBarX > 5 ) {
				localBarX = 0;
				localBarY -= selectButtonMarginY;
			}
		}
	}
	
	//Create the bar for the unit select window
	private void CreateUnitSelectBar() {
		// The bar gets two containers at the same local position. EmptySelectedButtons holds
		// placeholder slots at z+20, and SelectedButtons holds the picked buttons, drawn in front
		// at z-0.2.
		unitSelectBar = (Transform)Instantiate(PrefabManager.instance.bottomBar, PrefabManager.instance.bottomBar.position, Quaternion.identity);
		unitSelectBar.parent = bottomBarContainer;
		
		Transform barContainer = new GameObject("EmptySelectedButtons").transform;
		barContainer.parent = unitSelectBar;
		barContainer.localPosition = selectBarPos;
		
		unitSelectedButtons = new GameObject("SelectedButtons").transform;
		unitSelectedButtons.parent = unitSelectBar;
		unitSelectedButtons.localPosition = selectBarPos;

		float localBarX = 0;
		Transform newSelButton = null;
		
		for(int i = 0; i < selectedUnitsMax; i++)	//UNITS
		{
        	newSelButton = (Transform)Instantiate(PrefabManager.instance.unitButtonEmpty, new Vector3(barContainer.position.x + (localBarX + PrefabManager.instance.unitButtonEmpty.localScale.x*0.5f), barContainer.position.y, barContainer.position.z + 20), Quaternion.identity);
        	newSelButton.parent = barContainer;
        	
			// Each next slot begins one margin past the previous slot's right edge. With width 1
			// and margin 0.2 at unit scale, the centres fall at 0.5, 1.7 and 2.9.
			localBarX = newSelButton.localPosition.x + newSelButton.localScale.x*0.5f + buttonMargin;
        	newSelButton.gameObject.layer = 25;
      	}
		
		// Restoring picks needs activeUnitButtonTable from CreateUnitSelectWindow; saved units
		// missing from it are not drawn.
		SetOldUnitSelect();
		
		// A buy-slot button follows the last slot while fewer than 6 slots exist; it is parented
		// to the bar itself.
		if (selectedUnitsMax < 6) {
			newSelButton = (Transform)Instantiate(PrefabManager.instance.buySlotButton.transform, new Vector3(barContainer.position.x + (localBarX + PrefabManager.instance.unitButtonEmpty.localScale.x*0.5f), barContainer.position.y, barContainer.position.z), Quaternion.identity);
			newSelButton.parent = unitSelectBar;
		}
	}

	/// <summary>
	/// The id is stored in the first empty slot, unless it is already stored somewhere. Then
	/// drawing goes ahead: with {3,0,0}, adding 5 fills slot 1. Adding an id that is already stored
	/// breaks at its own slot and still draws it. Only when no empty slot is reached does the
	/// method return.
	/// </summary>
	internal void UnitSelectBarAdd( int objectType ) {
		
		for(int i = 0; i < selectedUnitsMax; i++) {
			if ( DataManager.selectedUnits[i] == objectType ) {	//update list
				break;
			} else {
				if ( DataManager.selectedUnits[i] == 0 && System.Array.IndexOf(DataManager.selectedUnits, objectType) < 0 ) {
					DataManager.selectedUnits[i] = objectType;
					break;
				} else if (i == selectedUnitsMax-1) {
					return;
				}
			}
		}
		
		// The window's button for this unit is deactivated while it sits on the bar;
		// UnitSelectBarRemove reactivates it.
		if (buttonList.ContainsKey(activeUnitButtonTable[objectType])) {
			buttonList[activeUnitButtonTable[objectType]].DeActivateButton();
		}
		
		float localBarX = 0;
		
		Transform wantedButton = null;
		
			// Each chosen button right of the running edge moves the edge past it. With buttons at
			// 0.5 and 1.7, width 1 and margin 0.2, the edge becomes 1.2 and then 2.4, so the new
			// button centres at 2.9.
			foreach (Transform child in unitSelectedButtons) {
				if (child.localPosition.x > localBarX) {
					localBarX = child.localPosition.x + child.localScale.x*0.5f + buttonMargin;

				}
			} 
			wantedButton = CreateUnitButton(objectType, buttonTypes.unitDeSelect, new Vector3(unitSelectedButtons.position.x + (localBarX + PrefabManager.instance.unitButtonEmpty.localScale.x*0.5f), unitSelectedButtons.position.y, 
				unitSelectedButtons.position.z-0.2f), 0);
			wantedButton.parent = unitSelectedButtons;
        
		// Any successful add enables continue.
		if ( buttonList.ContainsKey(selectContinueButton) ) {
			buttonList[selectContinueButton].ActivateButton();
		}
	}

	/// <summary>
	/// Each tracked button right of the gap takes the gap's x, and the gap moves to that button's
	/// old x. Visiting 0.5, 1.7 and 2.9 after removing the one at 0.5 gives 1.7→0.5 and 2.9→1.7.
	/// </summary>
	internal void UnitSelectBarRemove( int objectType, Transform button ) {
		
		if (button != null) {
			float localBarX = button.localPosition.x;
			float tempX;	//for swapping
			
			foreach(KeyValuePair<int, ButtonController> entry in selectedUnitButtonTable) {
				
				if (entry.Value.transform.localPosition.x > localBarX) {
					tempX = entry.Value.transform.localPosition.x;
					entry.Value.transform.localPosition = new Vector3(localBarX, entry.Value.transform.localPosition.y, entry.Value.transform.localPosition.z);
					//Swap places
					localBarX = tempX;
				}
			}
			
			Destroy(button.gameObject);

			//RESET AVAILABLE BUTTONS
			if (activeUnitButtonTable[objectType] != null && buttonList.ContainsKey(activeUnitButtonTable[objectType])) {
					buttonList[activeUnitButtonTable[objectType]].ActivateButton();	//load on unit-select-window
			}
			
			selectedUnitButtonTable.Remove(objectType);	//remove from the table of current choices
		
			// Every slot holding this id is cleared while the loop tracks whether any positive id
			// remains, across the whole array rather than just selectedUnitsMax slots. Continue is
			// disabled only if none does.
			bool allEmpty = true;
			for(int i = 0; i < DataManager.selectedUnits.Length; i++) {
				if (DataManager.selectedUnits[i] == objectType) {	//update active list
					DataManager.selectedUnits[i] = 0;
				}
				if (DataManager.selectedUnits[i] > 0 && allEmpty) { allEmpty = false; }
			}
			//DEACTIVATE CONTINUE BUTTON
			if ( (allEmpty) && selectContinueButton != null && buttonList.ContainsKey(selectContinueButton) )
				buttonList[selectContinueButton].DeActivateButton();
		}
	}

	/// <summary>
	/// The first pass zeroes ids that are not positive, duplicates after their first slot, and
	/// units with lv 0. For example, {4,4,0,7} with 7 locked becomes {4,0,0,0}. The second pass
	/// redraws the survivors within selectedUnitsMax that have a window button.
	/// </summary>
	private void SetOldUnitSelect() {
		
		List<int> selectedList = new List<int>();
		
		for(int i = 0; i < DataManager.selectedUnits.Length; i++) {
			if (DataManager.selectedUnits[i] > 0 && !selectedList.Contains(DataManager.selectedUnits[i]) && 
				DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, DataManager.selectedUnits[i])]["lv"] > 0) {
				selectedList.Add(DataManager.selectedUnits[i]);
			} else {
				DataManager.selectedUnits[i] = 0;
			}
		}
		
		for(int i = 0; i < selectedUnitsMax; i++) {
			if (DataManager.selectedUnits[i] != 0 && activeUnitButtonTable.ContainsKey(DataManager.selectedUnits[i])) {
				UnitSelectBarAdd(DataManager.selectedUnits[i]);
			}
		}
	}
	
	/// <summary>
	/// Same layout as the unit bar, except placeholders sit at the container's z and the buy-slot
	/// button appears while fewer than 3 slots exist. It is tagged as an action.
	/// </summary>
	private void CreateActionSelectBar() {
		actionSelectBar = (Transform)Instantiate(PrefabManager.instance.bottomBar, PrefabManager.instance.bottomBar.position, Quaternion.identity);
		actionSelectBar.parent = bottomBarContainer;
		
		Transform barContainer = new GameObject("EmptySelectedButtons").transform;
		barContainer.parent = actionSelectBar;
		barContainer.localPosition = selectBarPos;
		
		actionSelectedButtons = new GameObject("SelectedButtons").transform;
		actionSelectedButtons.parent = actionSelectBar;
		actionSelectedButtons.localPosition = selectBarPos;

		float localBarX = 0;

		Transform newSelButton = null;
		
		for(int i = 0; i < selectedActionsMax; i++)	//ACTIONS
		{
			newSelButton = (Transform)Instantiate(PrefabManager.instance.unitButtonEmpty, new Vector3(barContainer.position.x + (localBarX + PrefabManager.instance.unitButtonEmpty.localScale.x/2), barContainer.position.y, barContainer.position.z), Quaternion.identity);
			newSelButton.parent = barContainer;
        	
			localBarX = newSelButton.localPosition.x + newSelButton.localScale.x*0.5f + buttonMargin;
			newSelButton.gameObject.layer = 25;
		}
      
		SetOldActionSelect();
		if (selectedActionsMax < 3) {
			newSelButton = (Transform)Instantiate(PrefabManager.instance.buySlotButton.transform, new Vector3(barContainer.position.x + (localBarX + PrefabManager.instance.unitButtonEmpty.localScale.x*0.5f), barContainer.position.y, barContainer.position.z), Quaternion.identity);
			newSelButton.parent = actionSelectBar;
			
			newSelButton.GetComponent<ButtonController>().objectKind = objectKinds.action;
		}
	}

	/// <summary>
	/// Same slot-filling rules as UnitSelectBarAdd, applied to selectedActions.
	/// </summary>
	internal void ActionSelectBarAdd( int objectType ) {
		for(int i = 0; i < selectedActionsMax; i++) {
			if ( DataManager.selectedActions[i] == objectType ) {	//update list
				break;
			} else {
				if ( DataManager.selectedActions[i] == 0 && System.Array.IndexOf(DataManager.selectedActions, objectType) < 0 ) {
					DataManager.selectedActions[i] = objectType;
					break;
				} else if (i == selectedActionsMax-1) {
					return;
				}
			}
		}
		
		if (buttonList.ContainsKey(activeActionButtonTable[objectType])) {
			buttonList[activeActionButtonTable[objectType]].DeActivateButton();
		}
		
		// The x comes from the child count: two picks with width 1 and margin 0.2 give 2.4, so the
		// centre is at 2.9. This stays correct because ActionSelectBarRemove closes gaps.
		float localBarX = (PrefabManager.instance.unitButtonEmpty.localScale.x+buttonMargin)*(actionSelectedButtons.childCount);	
		Transform wantedButton = CreateActionButton(objectType, buttonTypes.actionDeSelect, new Vector3(actionSelectedButtons.position.x + (localBarX + PrefabManager.instance.unitButtonEmpty.localScale.x/2), actionSelectedButtons.position.y, 
			 actionSelectedButtons.position.z-0.01f), 0);
		wantedButton.parent = actionSelectedButtons;
        
		if ( buttonList.ContainsKey(selectContinueButton) ) {
			buttonList[selectContinueButton].ActivateButton();
		}
	}

	internal void ActionSelectBarRemove( int objectType, Transform button ) {
		
		if (button != null) {	//Action selected to be removed: shift the other buttons on the buttonbar to back it up
			
			// Every chosen button to the right of the removed one, compared in world x, shifts
			// left by one width plus margin. Removing the button at 1.7 from 0.5, 1.7 and 2.9
			// moves 2.9 to 1.7.
			foreach (Transform child in actionSelectedButtons) {
				if (child.position.x > button.position.x) {
					child.localPosition = new Vector3(child.localPosition.x - (button.localScale.x + buttonMargin), child.localPosition.y, child.localPosition.z);
				}
			}

			Destroy(button.gameObject);

			//RESET AVAILABLE BUTTONS
			if ( activeActionButtonTable[objectType] != null && buttonList.ContainsKey(activeActionButtonTable[objectType]) ) {
				buttonList[activeActionButtonTable[objectType]].ActivateButton();
			}
			
			selectedActionButtonTable.Remove(objectType);	//remove from the table of current choices
		
			// As with units, every copy of the id is zeroed, and continue is disabled only if no
			// positive id remains.
			bool allEmpty = true;
			for(int i = 0; i < DataManager.selectedActions.Length; i++) {
				if (DataManager.selectedActions[i] == objectType) {	//update active list
					DataManager.selectedActions[i] = 0;
				}
				if (DataManager.selectedActions[i] > 0 && allEmpty) { allEmpty = false; }
			}
			
			//DEACTIVATE CONTINUE BUTTON
			if ( (allEmpty) && selectContinueButton != null && buttonList.ContainsKey(selectContinueButton) )
				buttonList[selectContinueButton].DeActivateButton();
		}
	}
	
	/// <summary>
	/// Same cleanup and redraw as SetOldUnitSelect, using action data and ActionSelectBarAdd.
	/// </summary>
	private void SetOldActionSelect() {
		
		List<int> selectedList = new List<int>();
		
		for(int i = 0; i < DataManager.selectedActions.Length; i++) {
			if (DataManager.selectedActions[i] > 0 && !selectedList.Contains(DataManager.selectedActions[i]) && 
				DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, DataManager.selectedActions[i])]["lv"] > 0) {
				selectedList.Add(DataManager.selectedActions[i]);
			} else {
				DataManager.selectedActions[i] = 0;
			}
		}
		
		for(int i = 0; i < selectedActionsMax; i++) {
			if (DataManager.selectedActions[i] != 0 && activeActionButtonTable.ContainsKey(DataManager.selectedActions[i])) {
				ActionSelectBarAdd(DataManager.selectedActions[i]);
			}
		}
	}
	
	//GUI GENERAL FUNCTIONS
	//Unit button resize
	private void UnitSlotResize(Transform button, int slot, int total)
	{
		// Applies only when total slots of this width plus margin exceed borderRight. The cap is 8
		// units, or 7 in the select menu.
		if ( (button.localScale.x + buttonMargin)*total > borderRight )
		{
			float scaleRatio = 1;
			unitSlotOffset = 0;
			
			int maxUnits = 8;
			if (GameManager.instance.gameScene == gameScenes.selectMenu) {
				maxUnits = 7;
			}

			// Above the cap, buttons shrink to 92.5%, and every slot but the first shifts left by
			// 0.20 beyond cap+1, otherwise by 0.011. At or below the cap, the scale ratio stays 1
			// and only z changes.
			if (total > maxUnits) {
				scaleRatio = 0.925f;
				if ( slot != 0 ) {
					if ( total > maxUnits+1 ) {
						unitSlotOffset = 0.20f;
					} else {
						unitSlotOffset = 0.011f;
					}
				}
			}

			button.localScale = button.localScale * scaleRatio;
			// Shrinking by 0.925 at scale 1 moves the button left and down by 0.925×0.0375 ≈
			// 0.035. Each slot is also pushed back 2 in z per index.
			button.localPosition = new Vector3( button.localPosition.x - button.localScale.x*((1-scaleRatio)*0.5f) - unitSlotOffset, button.localPosition.y - button.localScale.y*((1-scaleRatio)*0.5f), button.localPosition.z + slot*2);
		}
	}
	
	private void ActionSlotResize(Transform button, int slot, int total)
	{
		// On widths of 15 or less, action buttons shrink to 95% and shift right and up by 2.5% of
		// the new scale.
		if ( sWidth <= 15 )
		{
			float scaleRatio = 0.95f;
			button.localScale = button.localScale * scaleRatio;
			button.localPosition = new Vector3( button.localPosition.x + button.localScale.x*((1-scaleRatio)*0.5f), button.localPosition.y + button.localScale.y*((1-scaleRatio)*0.5f), button.localPosition.z );
		}
	}

	/// <summary>
	/// The bar is destroyed and rebuilt with the new slot count. The rebuild re-creates the
	/// containers and restores picks through SetOldUnitSelect, then plays the show animation.
	/// </summary>
	internal void UpdateUnitSlotAmount() {
		SetUnitSlotAmount();
		if (unitSelectBar != null) {
			Destroy(unitSelectBar.gameObject);
		}
		unitSelectBar = null;
		CreateUnitSelectBar();
		if (unitSelectBar != null) {
			unitSelectBar.GetComponent<Animation>().Play("BottomBarShow");
		}
	}
	
	/// <summary>
	/// Same rebuild for the action bar after SetActionSlotAmount.
	/// </summary>
	internal void UpdateActionSlotAmount() {
		SetActionSlotAmount();
		if (actionSelectBar != null) {
			Destroy(actionSelectBar.gameObject);
		}
		actionSelectBar = null;
		CreateActionSelectBar();
		if (actionSelectBar != null) {
			actionSelectBar.GetComponent<Animation>().Play("BottomBarShow");
		}
	}
    
	/// <summary>
	/// Outside level 1, each non-zero saved pick gets a button, packed left with 1.7 margins
	/// between. Empty slots are skipped, so gaps in selectedUnits do not show.
	/// </summary>
	private void CreateUnitBar() {
		unitBar = new GameObject("UnitBar").transform;
		unitBar.parent = levelBottomBar;
		unitBar.localPosition = selectBarPos;
		float localBarX = 0;
		
		Transform newButton = null;
		int unitCount = 0;
		//Create unit buttons on the unit bar
		if (GameManager.level != 1) {
			for(int i = 0; i < selectedUnitsMax; i++)	//UNITS
			{
				if (DataManager.selectedUnits[i] != 0) {
					newButton = CreateUnitButton(DataManager.selectedUnits[i], buttonTypes.unit, 
						new Vector3(unitBar.position.x + (localBarX + PrefabManager.instance.unitButtonEmpty.localScale.x*0.5f), unitBar.position.y, unitBar.position.z), 0);
					newButton.parent = unitBar;
					localBarX = newButton.localPosition.x + newButton.localScale.x*0.5f + buttonMargin*1.7f;
					unitCount++;
				} 
			}
		} else if (DataManager.tutorialLevel > 0) {
			newButton = CreateUnitButton(14, buttonTypes.unit, 
				new Vector3(unitBar.position.x + PrefabManager.instance.unitButtonEmpty.localScale.x*0.5f, unitBar.position.y, unitBar.position.z), 0);
			newButton.parent = unitBar;
			localBarX = newButton.localPosition.x + newButton.localScale.x*0.5f + buttonMargin*1.7f;
			unitCount = 1;
			selectedUnitsMax = 4;
		}
			
		// Blank placeholders fill the row from unitCount up to selectedUnitsMax, on layer 25.
		if ( unitCount < selectedUnitsMax) {
			for(int i = unitCount; i < selectedUnitsMax; i++) {
				newButton = (Transform)Instantiate(PrefabManager.instance.unitButtonBlank, new Vector3(unitBar.position.x + (localBarX + PrefabManager.instance.unitButtonBlank.localScale.x*0.5f), unitBar.position.y, unitBar.position.z), Quaternion.identity);
				newButton.gameObject.layer = 25;
				newButton.parent = unitBar;
				localBarX = newButton.localPosition.x + newButton.localScale.x*0.5f + buttonMargin*1.7f;
			}
		}

		//Create food container
		CreateFoodField(new Vector3(unitBar.position.x + (localBarX + PrefabManager.instance.foodField.thisMesh.transform.localScale.x*0.54f), unitBar.position.y + PrefabManager.instance.foodField.thisMesh.transform.localScale.x*0.03f, unitBar.position.z - 0.1f));
	}
}
