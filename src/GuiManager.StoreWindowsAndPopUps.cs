/*
 * Runs the store's modal windows (purchase confirmation, store wait and failure), the leaf and
 * acorn counters, the store inventory display and promotional pop-ups. A window is shown by moving
 * its root object onto a visible layer and hidden by setting it back to layer 1, which the guards
 * below also test to tell shown from hidden. Each show path saves buttonLayer into oldButtonLayer
 * and raises sLayer to 40, and the matching hide path restores them, so show and hide calls must
 * come in pairs. A purchase goes from ToggleSConfirmWindow to SManager.Ba, with SpCWait polling
 * SManager.gotSver to finish it or report failure. For pop-ups, CheckPopUp picks one, PopUpShow
 * sets it up, PopUpHide takes it down, and a PlayerPrefs key per pop-up type records whether it
 * was handled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public partial class GuiManager:MonoBehaviour {

	/// <summary>
	/// The show branch runs only when both objectKind and objectType are zero or more; a call with
	/// show true and a negative value does nothing. A call with show false always runs the hide
	/// branch.
	/// </summary>
	internal void ToggleSConfirmWindow(bool show,ButtonController sItem=null,int objectKind=-1,int objectType=-1,float pr=0)
	{
		if(show&&objectKind>=0&&objectType>=0)
		{
			// Keeps the current back handler before it is replaced further down; the hide branch
			// puts it back with SetOldBackButtonProcedure.
			instance.SaveBackButtonProcedure();
			sLayer=40;
			// If the window is shown twice without a hide, this saves the modal layer itself, and
			// the earlier layer is lost.
			oldButtonLayer=buttonLayer;
			
			// The dialog goes two layers higher while the s window is open (29 rather than 27).
			if(sWindowOpen)
			{buttonLayer=27+2;}
			else { buttonLayer=27; }

			// A price of 0 means none was passed, so a real zero price is also looked up through
			// SManager.GetP.
			if(pr==0){pr=SManager.GetP(objectType);}
			
			// For example, with 120 acorns and a price of 100 the purchase path is taken; with 80
			// the not-enough path is taken.
			if(DataManager.acornAmount>=pr)
			{
				// With the s window open, the question is shown and sConfirmBuy carries the kind,
				// type and item until it is pressed. With the window closed, the purchase runs at
				// once without asking.
				if(sWindowOpen)
				{
					if(PrefabManager.instance.sConfirmBuy!=null&&PrefabManager.instance.sConfirmText!=null)
					{
						// Cancel moves left to make room for buy. The not-enough branch moves it
						// elsewhere, so every show sets its position again.
						if(PrefabManager.instance.sConfirmCancel!=null)
						{PrefabManager.instance.sConfirmCancel.transform.localPosition=new Vector3(-1.55f,PrefabManager.instance.sConfirmCancel.transform.localPosition.y,PrefabManager.instance.sConfirmCancel.transform.localPosition.z);}
						PrefabManager.instance.sConfirmBuy.objectType=(objectTypes)objectType;
						PrefabManager.instance.sConfirmBuy.objectKind=(objectKinds)objectKind;
						PrefabManager.instance.sConfirmBuy.sItemButton=sItem;

						string text="";
						// Picks the verb: category s gives "Upgrade ", category u (except
						// playerCap) gives "Unlock " at sLevel 0 and "Upgrade " above that, and
						// anything else gives "Buy ".
						if(sItem.sCat==Scat.s)
						{text="Upgrade ";}
						else if(sItem.sCat==Scat.u&&sItem.objectType!=objectTypes.playerCap)
						{
							if(sItem.sLevel==0)
							{text="Unlock ";}
							else
							{text="Upgrade ";}
						}
						else
						{text="Buy ";}
						text+=TextManager.GetText("buy item question");
						// The localized question holds #title# and #price# placeholders. The title
						// comes from the SManager.sData row at objectType's position in
						// SManager.sList.
						text=text.Replace("#title#",""+SManager.sData[GameManager.IndexOfInt(SManager.sList,objectType)]["title"]);
						text=text.Replace("#price#",""+pr);
						PrefabManager.instance.sConfirmText.text=text;
						GameManager.SetLayer(PrefabManager.instance.sConfirmText.transform.parent,buttonLayer);
					}
				}
				else
				{
					// The window is closed before the purchase runs so the saved layers and
					// back button are restored first; no window is left for the back button.
					ToggleSConfirmWindow(false,sItem,objectKind,objectType);
					SManager.Ba(objectKind,objectType,sItem,true);
					return;
				}
			}
			else
			{
				// Not enough acorns. With the s window closed, the buy-acorn window is raised to
				// layer 27 instead of showing a message.
				if(!sWindowOpen)
				{
					if(PrefabManager.instance.windowBuyAcorn!=null)
					{
						GameManager.SetLayer(PrefabManager.instance.windowBuyAcorn.transform.parent,27);
					}
				}
				else
				{
					if(PrefabManager.instance.sConfirmBuy!=null&&PrefabManager.instance.sConfirmText!=null&&PrefabManager.instance.sConfirmCancel!=null)
					{
						PrefabManager.instance.sConfirmText.text=TextManager.GetText("not enough acorns");
						GameManager.SetLayer(PrefabManager.instance.sConfirmText.transform.parent,buttonLayer);

						// The buy button is hidden on layer 1, which leaves only cancel and, if
						// billing is on, the buy-acorn button.
						GameManager.SetLayer(PrefabManager.instance.sConfirmBuy.transform,1);
						PrefabManager.instance.sConfirmCancel.sItemButton=sItem;

						// With billing on, the buy-acorn button appears and cancel moves further
						// left; otherwise cancel is centred at x 0.
						if(DataManager.billing)
						{
							PrefabManager.instance.sConfirmBuyAcorn.gameObject.SetActive(true);
							PrefabManager.instance.sConfirmBuyAcorn.sItemButton=sItem;
							PrefabManager.instance.sConfirmCancel.transform.localPosition=new Vector3(-1.88f,PrefabManager.instance.sConfirmCancel.transform.localPosition.y,PrefabManager.instance.sConfirmCancel.transform.localPosition.z);
						}
						else
						{
							PrefabManager.instance.sConfirmCancel.transform.localPosition=new Vector3(0f,PrefabManager.instance.sConfirmCancel.transform.localPosition.y,PrefabManager.instance.sConfirmCancel.transform.localPosition.z);
						}
					}
				}
			}
			// Back closes the dialog and also lowers the buy-acorn window, which covers the case
			// where that window was raised above. The hide branch never reads objectType, so -1 is
			// harmless there.
			backButtonProcedure=()=>{
				
				ToggleSConfirmWindow(false,sItem,objectKind,-1);
				
				if(PrefabManager.instance.windowBuyAcorn!=null)
				{
					GameManager.SetLayer(PrefabManager.instance.windowBuyAcorn.transform.parent,1);
				}
			};
		}
		else if(!show)
		{
			// sLayer goes back to 28 only when no a window or daily window is open; otherwise it
			// keeps its current value.
			if(!aWindowOpen&&!dailyWindowOpen)
			{sLayer=28;}

			buttonLayer=oldButtonLayer;

			if(sWindowOpen)
			{
				if(PrefabManager.instance.sConfirmBuy!=null&&PrefabManager.instance.sConfirmText!=null)
				{
					GameManager.SetLayer(PrefabManager.instance.sConfirmText.transform.parent,1);
					// Clears the buy-acorn button left over from a not-enough show, so the next
					// dialog starts without it.
					if(PrefabManager.instance.sConfirmBuyAcorn.gameObject.activeSelf)
					{PrefabManager.instance.sConfirmBuyAcorn.gameObject.SetActive(false);}
				}
			}
			else
			{
				if(PrefabManager.instance.windowBuyAcorn!=null)
				{
					GameManager.SetLayer(PrefabManager.instance.windowBuyAcorn.transform.parent,1);
				}
				// The item button is reset and dragLayer restored only when no other window is
				// open underneath.
				if(!upgradeWindowOpen&&!galleryWindowOpen&&!aWindowOpen&&!dailyWindowOpen)
				{
					// Items of the smiley kind keep their current layer.
					if(sItem!=null&&objectKind!=(int)objectKinds.smiley)
					{
						GameManager.SetLayer(sItem.transform,1);
					}
					if(GameManager.instance.gameScene==gameScenes.mapMenu)
					{dragLayer=27;}
				}
				if(sItem!=null)
				{
					// For map unlock and slot-add items, the saved layer is overridden with
					// GameManager.layerButtons, and the fade screen is cleared if it is showing.
					if(sItem.objectType==objectTypes.mapUnlock||sItem.objectType==objectTypes.unitSlotAdd||sItem.objectType==objectTypes.actionSlotAdd)
					{
						buttonLayer=GameManager.layerButtons;
						if(PrefabManager.instance.fadeScreen!=null&&PrefabManager.instance.fadeScreen.gameObject.layer!=1)
						{
							PrefabManager.instance.fadeScreen.sharedMaterial.SetFloat("_Fade",0f);
							PrefabManager.instance.fadeScreen.gameObject.layer=1;
						}
					}
				}
			}
			// This runs on every hide, including the internal hide just before SManager.Ba, so the
			// handler saved when the dialog was shown is always put back.
			instance.SetOldBackButtonProcedure();
		}
	}
	/// <summary>
	/// The parent layer test makes repeated show or repeated hide calls do nothing. The coroutine
	/// is started and stopped by its string name, because Unity's StopCoroutine(string) only stops
	/// coroutines that were started by name.
	/// </summary>
	internal void ToggleSWaitWindow(bool show)
	{
		if(PrefabManager.instance.sWaitText!=null)
		{
			if(show&&PrefabManager.instance.sWaitText.transform.parent.gameObject.layer==1)
			{
				sLayer=40;
				oldButtonLayer=buttonLayer;
				// While waiting, the back button is disabled; the hide branch enables it again.
				backButtonAllowed=false;

				if(sWindowOpen)
				{buttonLayer=27+2;}
				else { buttonLayer=27; }

				GameManager.SetLayer(PrefabManager.instance.sWaitText.transform.parent,buttonLayer);

				StartCoroutine("SWaitWindowTimer");
			}
			else if(!show&&PrefabManager.instance.sWaitText.transform.parent.gameObject.layer!=1)
			{
				backButtonAllowed=true;
				GameManager.SetLayer(PrefabManager.instance.sWaitText.transform.parent,1);
				PrefabManager.instance.sWaitCancel.gameObject.SetActive(false);
				StopCoroutine("SWaitWindowTimer");
				// Unlike the confirm window, this hide always sets sLayer to 28, whatever other
				// windows are open.
				sLayer=28;
				buttonLayer=oldButtonLayer;
			}
		}
	}
	/// <summary>
	/// Every 0.5 s it redraws the text with a dot suffix that grows through 0 to 4 dots and then
	/// starts again. The loop continues while the text object's own layer is not 1.
	/// </summary>
	public IEnumerator SWaitWindowTimer()
	{
		string waitText=TextManager.GetText("contacting store");
		string loadText=string.Empty;
		
		if(PrefabManager.instance.sWaitText!=null)
		{PrefabManager.instance.sWaitText.text=waitText;}
		if(PrefabManager.instance.sWaitCancel!=null)
		{PrefabManager.instance.sWaitCancel.gameObject.SetActive(false);}
		
		int i=0;
		while(PrefabManager.instance.sWaitText.gameObject.layer!=1)
		{
			PrefabManager.instance.sWaitText.text=waitText+loadText;
			yield return new WaitForSeconds(0.5f);
			
			if(loadText.Length<4)
			{loadText+=".";}
			else
			{loadText=string.Empty;}
			
			// i counts ticks up to 60, so from about the 61st tick (roughly 30.5 s) the cancel
			// button is shown, and it is placed again on every tick after that.
			if(i<60)
			{i++;}
			else
			{
				if(PrefabManager.instance.sWaitCancel!=null)
				{
					GameManager.SetLayer(PrefabManager.instance.sWaitCancel.transform,buttonLayer);
					PrefabManager.instance.sWaitCancel.gameObject.SetActive(true);
				}
			}
		}
	}
	
	/// <summary>
	/// Starts the polling that finishes a purchase once SManager reports gotSver.
	/// </summary>
	internal void SpCWait(string sku,string devP)
	{
		StartCoroutine(SpCWaitRoutine(sku,devP));
	}
	/// <summary>
	/// Checks SManager.gotSver every 0.5 s. If it is already true at the start, PC runs at once.
	/// After about 201 checks (roughly 100 s) it gives up, calling PFailed with whether gotVer was
	/// reached, and stops.
	/// </summary>
	IEnumerator SpCWaitRoutine(string sku,string devP)
	{
		int i=0;
		while(!SManager.gotSver)
		{
			yield return new WaitForSeconds(0.5f);
			if(i<200)
			{i++;}
			else
			{
				if(SManager.gotVer)
				{SManager.PFailed(sku,true);}
				else
				{SManager.PFailed(sku,false);}
				yield break;
			}
		}
		if(SManager.gotSver)
		{
			SManager.PC(sku,devP);
		}
	}
	
	internal void sUpdateWaitText()
	{
		// The text changes only while the wait window's text object is on a visible layer.
		if(PrefabManager.instance.sWaitText!=null&&PrefabManager.instance.sWaitText.gameObject.layer!=1)
		{
			PrefabManager.instance.sWaitText.text=TextManager.GetText("verifying purchase");
		}
	}
	
	/// <summary>
	/// item is stored on the retry button. sVer chooses the message: purchase verification failed
	/// or store connection failed, matching the gotVer flag that SpCWaitRoutine passes.
	/// </summary>
	internal void ToggleSFailedWindow(bool show,string item="",bool sVer=false)
	{
		if(PrefabManager.instance.sFailedRetry!=null)
		{
			// As with the wait window, the layer test ignores repeated show or hide calls, and the
			// back button stays disabled while the window is up.
			if(show&&PrefabManager.instance.sFailedRetry.transform.parent.gameObject.layer==1)
			{
				sLayer=40;
				oldButtonLayer=buttonLayer;
				backButtonAllowed=false;
				PrefabManager.instance.sFailedRetry.sItem=item;
				if(PrefabManager.instance.sFailedText!=null)
				{
					if(sVer)
					{PrefabManager.instance.sFailedText.text=TextManager.GetText("verify purchase failed");}
					else
					{PrefabManager.instance.sFailedText.text=TextManager.GetText("connect to store failed");}
				}
				
				if(sWindowOpen)
				{buttonLayer=27+2;}
				else { buttonLayer=27; }
				GameManager.SetLayer(PrefabManager.instance.sFailedRetry.transform.parent,buttonLayer);
			}
			else if(!show&&PrefabManager.instance.sFailedRetry.transform.parent.gameObject.layer!=1)
			{
				backButtonAllowed=true;
				GameManager.SetLayer(PrefabManager.instance.sFailedRetry.transform.parent,1);
				sLayer=28;
				buttonLayer=oldButtonLayer;
			}
		}
	}
	/// <summary>
	/// Writes the leaf count to each counter that exists, clamped to 0–999999; for example, 1234567
	/// shows as 999999 and -5 as 0.
	/// </summary>
	void UpdateLeafFieldsAmount()
	{
		if(PrefabManager.instance.upgradeLeafAmount != null)
		{
			PrefabManager.instance.upgradeLeafAmount.text = string.Empty + Mathf.Clamp(DataManager.leafAmount, 0, 999999);
		}
		if(PrefabManager.instance.mapLeafAmount != null)
		{
			PrefabManager.instance.mapLeafAmount.text = string.Empty + Mathf.Clamp(DataManager.leafAmount, 0, 999999);
		}
		if(instance.shopLeafWindow != null)
		{
			instance.shopLeafWindow.leafAmount.text = string.Empty + Mathf.Clamp(DataManager.leafAmount, 0, 999999);
		}
		if(AchieveManager.instance!=null)
		{
			AchieveManager.instance.leafAmount.text=string.Empty+Mathf.Clamp(DataManager.leafAmount,0,999999);
		}
		if(DailyRewardManager.instance!=null)
		{
			DailyRewardManager.instance.leafAmount.text=string.Empty+Mathf.Clamp(DataManager.leafAmount,0,999999);
		}
	}
	/// <summary>
	/// Acorn counters are written only in the map menu and lucky draw scenes; in any other scene
	/// nothing changes.
	/// </summary>
	void UpdateAcornFieldsAmount()
	{
		if(GameManager.instance.gameScene==gameScenes.mapMenu)
		{
			if(PrefabManager.instance.upgradeAcornAmount != null)
			{
				PrefabManager.instance.upgradeAcornAmount.text = string.Empty + Mathf.Clamp(DataManager.acornAmount, 0, 999999);
			}
			if(PrefabManager.instance.sAAmount != null)
			{
				PrefabManager.instance.sAAmount.text = string.Empty + Mathf.Clamp(DataManager.acornAmount, 0, 999999);
			}
			if(PrefabManager.instance.mapAcornAmount != null)
			{
				PrefabManager.instance.mapAcornAmount.text = string.Empty + Mathf.Clamp(DataManager.acornAmount, 0, 999999);
			}
			if(instance.shopLeafWindow != null)
			{
				instance.shopLeafWindow.acornAmount.text = string.Empty + Mathf.Clamp(DataManager.acornAmount, 0, 999999);
			}
			if(instance.shopAcornWindow != null)
			{
				instance.shopAcornWindow.acornAmount.text = string.Empty + Mathf.Clamp(DataManager.acornAmount, 0, 999999);
			}
			if(AchieveManager.instance!=null)
			{
				AchieveManager.instance.acornAmount.text=string.Empty+Mathf.Clamp(DataManager.acornAmount,0,999999);
			}
			if(DailyRewardManager.instance!=null)
			{
				DailyRewardManager.instance.acornAmount.text=string.Empty+Mathf.Clamp(DataManager.acornAmount,0,999999);
			}
		}
		else if(GameManager.instance.gameScene==gameScenes.luckyDraw)
		{
			if(LuckyDraw.instance!=null)
			{
				LuckyDraw.instance.acornAmount.text=string.Empty+Mathf.Clamp(DataManager.acornAmount,0,999999);
			}
		}
	}

	/// <summary>
	/// Refreshes every leaf counter, then tints only the counter of the first open window, checked
	/// in this order: shop leaf, upgrade, achievements, daily. ResetTextColor is then started on
	/// that counter.
	/// </summary>
	internal void UpdateFFields(Color color)
	{
		UpdateLeafFieldsAmount();
		
		if(GameManager.instance.gameScene==gameScenes.mapMenu)
		{
			if(shopLeafWindow.windowOpen)
			{
				shopLeafWindow.leafAmount.GetComponent<Renderer>().material.color=color;
				StartCoroutine(ResetTextColor(shopLeafWindow.leafAmount));
			}
			else if(upgradeWindowOpen)
			{
				PrefabManager.instance.upgradeLeafAmount.GetComponent<Renderer>().material.color=color;
				StartCoroutine(ResetTextColor(PrefabManager.instance.upgradeLeafAmount));
			}
			else if(aWindowOpen)
			{
				AchieveManager.instance.leafAmount.GetComponent<Renderer>().material.color=color;
				StartCoroutine(ResetTextColor(AchieveManager.instance.leafAmount));
			}
			else if(dailyWindowOpen)
			{
				DailyRewardManager.instance.leafAmount.GetComponent<Renderer>().material.color=color;
				StartCoroutine(ResetTextColor(DailyRewardManager.instance.leafAmount));
			}
			
			// In the map menu the upgrade button is asked to update its notification after every
			// leaf change.
			PrefabManager.instance.mapUpgradeButton.UpgradeNotification();
		}
	}
	
	/// <summary>
	/// Same pattern for acorns. The check order is shop leaf, shop acorn, s window, upgrade,
	/// achievements, daily, and in lucky draw the draw's own counter is used.
	/// </summary>
	internal void UpdateAFields(Color color)
	{
		UpdateAcornFieldsAmount();
		
		if(GameManager.instance.gameScene==gameScenes.mapMenu)
		{
			if(shopLeafWindow.windowOpen)
			{
				shopLeafWindow.acornAmount.GetComponent<Renderer>().material.color=color;
				StartCoroutine(ResetTextColor(shopLeafWindow.acornAmount));
			}
			else if(shopAcornWindow.windowOpen)
			{
				shopAcornWindow.acornAmount.GetComponent<Renderer>().material.color=color;
				StartCoroutine(ResetTextColor(shopAcornWindow.acornAmount));
			}
			else if(sWindowOpen)
			{
				PrefabManager.instance.sAAmount.GetComponent<Renderer>().material.color=color;
				StartCoroutine(ResetTextColor(PrefabManager.instance.sAAmount));
			}
			else if(upgradeWindowOpen)
			{
				PrefabManager.instance.upgradeAcornAmount.GetComponent<Renderer>().material.color=color;
				StartCoroutine(ResetTextColor(PrefabManager.instance.upgradeAcornAmount));
			}
			else if(aWindowOpen)
			{
				AchieveManager.instance.acornAmount.GetComponent<Renderer>().material.color=color;
				StartCoroutine(ResetTextColor(AchieveManager.instance.acornAmount));
			}
			else if(dailyWindowOpen)
			{
				DailyRewardManager.instance.acornAmount.GetComponent<Renderer>().material.color=color;
				StartCoroutine(ResetTextColor(DailyRewardManager.instance.acornAmount));
			}
		}
		else if(GameManager.instance.gameScene==gameScenes.luckyDraw)
		{
			LuckyDraw.instance.acornAmount.GetComponent<Renderer>().material.color=color;
			StartCoroutine(ResetTextColor(LuckyDraw.instance.acornAmount));
		}
	}
	
	/// <summary>
	/// The same index is used for inventoryList, inventoryData and sInventoryAmounts, so the last
	/// two need at least inventoryList.Length entries.
	/// </summary>
	internal void SInventoryAmounts()
	{
		for (int a = 0; a < DataManager.inventoryList.Length; a++)
		{
			PrefabManager.instance.sInventoryAmounts[a].text=string.Empty+DataManager.inventoryData[a]["amount"];
		}
	}
	
	/// <summary>
	/// Grows the icon's x and y by 1.05 each frame for 5 frames (about 1.276 times), holds for 0.3
	/// s, then divides back over 5 frames. It ends at the starting scale apart from float rounding;
	/// z is not touched.
	/// </summary>
	internal IEnumerator sInventoryHighlight(int i)
	{
		for(int n=0;n<5;n++)
		{
			PrefabManager.instance.sInventoryIcons[i].transform.localScale=new Vector3(PrefabManager.instance.sInventoryIcons[i].transform.localScale.x*1.05f,PrefabManager.instance.sInventoryIcons[i].transform.localScale.y*1.05f,PrefabManager.instance.sInventoryIcons[i].transform.localScale.z);
			yield return null;
		}
		yield return new WaitForSeconds(0.3f);
		for(int n=0;n<5;n++)
		{
			PrefabManager.instance.sInventoryIcons[i].transform.localScale=new Vector3(PrefabManager.instance.sInventoryIcons[i].transform.localScale.x/1.05f,PrefabManager.instance.sInventoryIcons[i].transform.localScale.y/1.05f,PrefabManager.instance.sInventoryIcons[i].transform.localScale.z);
			yield return null;
		}
	}
	
	/// <summary>
	/// Priority: the rate pop-up first, then facebook, then a unit pop-up, with at most one per
	/// call. Nothing happens while a pop-up or tooltip is showing.
	/// </summary>
	private void CheckPopUp()
	{
		if(popUpShowing||tooltipShowing){return;}
		
		if(DataManager.playedALevel)
		{
		
			// The rate and facebook pop-ups need a won last level, more than one level played, and
			// a language other than cn.
			if(DataManager.lastLevelVictory&&DataManager.playedALevelNum>1&&DataManager.language!=languages.cn)
			{
				
				int ratePopUpDate=PlayerPrefs.GetInt("PopUpDate"+popUpTypes.rate,0);
				// GetInt returns 0 when the key was never saved. A click saves -1 and a close
				// saves a time, so either one stops the rate pop-up from showing again.
				if(ratePopUpDate==0&&DataManager.levelDataList[16]["status"]==1)
				{
					ToggleRateWindow(true);
					return;
				}
				
				// PopUpShow sets popUpDate 20 minutes ahead, so facebook and unit pop-ups are at
				// least that far apart; the rate pop-up is not held back by it.
				if(System.DateTime.Now.CompareTo(DataManager.popUpDate)>=0)
				{
					int facebookPopUpDate=PlayerPrefs.GetInt("PopUpDate"+popUpTypes.facebook,0);
					if(facebookPopUpDate==0&&DataManager.settings["facebook"]==0&&!FB.IsLoggedIn&&DataManager.levelDataList[9]["status"]==1)
					{
						PopUpShow((int)popUpTypes.facebook);
						return;
					}
				}
			}
		
			if(DataManager.playedALevelNum>1)
			{
				if(System.DateTime.Now.CompareTo(DataManager.popUpDate)>=0)
				{
					// Candidates are units other than puffBug with lv above 4, present in
					// unlockList with amount below 1, and with an entry in unitPopup. minNum
					// becomes the lowest show count among them.
					List<int> unitUnlockedList=new List<int>();
					int minNum=10000;
					for (int i=0;i<DataManager.unitList.Length;i++)
					{
						if(DataManager.unitList[i]!=(int)objectTypes.puffBug&&DataManager.unitDataList[i]["lv"]>4&&GameManager.IntArrayContains(DataManager.unlockList,DataManager.unitList[i]) && DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList,DataManager.unitList[i])]["amount"]<1&&DataManager.unitPopup.Length>i)
						{
							unitUnlockedList.Add(DataManager.unitList[i]);
							if(DataManager.unitPopup[i]<minNum)
							{minNum=DataManager.unitPopup[i];}
						}
					}
					// Drops candidates shown more often than the minimum. For example, counts 2,
					// 0, 0 leave the two zero-count units, one is picked at random, and its count
					// rises to 1.
					for (int i=0;i<DataManager.unitList.Length;i++)
					{
						if(unitUnlockedList.Contains(DataManager.unitList[i])&&DataManager.unitPopup.Length>i)
						{
							if(DataManager.unitPopup[i]>minNum)
							{
								unitUnlockedList.Remove(DataManager.unitList[i]);
							}
						}
					}
					if(unitUnlockedList.Count>0)
					{
						int random=unitUnlockedList[Random.Range(0,unitUnlockedList.Count)];
						PopUpShow((int)popUpTypes.unit,random);
						DataManager.unitPopup[GameManager.IndexOfInt(DataManager.unitList,random)]++;
					}
				}
			}
		}
	}
	/// <summary>
	/// Each case loads its texture from Resources and returns before anything is shown if the
	/// texture is missing. Click handlers are added with += onto the shared pop-up buttons.
	/// </summary>
	internal void PopUpShow(int popUpType,int objectType=-1)
	{
		if(PrefabManager.instance.popUpButton!=null&&!popUpShowing)
		{
			popUpClicked=false;
			switch((popUpTypes)popUpType)
			{
				case popUpTypes.facebook :
					
					PrefabManager.instance.popUpButton.thisMesh.GetComponent<Renderer>().sharedMaterial.mainTexture=(Texture)Resources.Load("PopUp/PopUp_Facebook",typeof(Texture));
					if(PrefabManager.instance.popUpButton.thisMesh.GetComponent<Renderer>().sharedMaterial.mainTexture==null)
					{return;}

					// A click turns on the facebook setting, flags the login reward if
					// facebookGift is still 0, saves -1 so the pop-up never returns, hides it, and
					// only then starts the login.
					PrefabManager.instance.popUpButton.onReleaseProcedure+=()=>{
						instance.popUpClicked=true;
						
						if(DataManager.settings["facebook"]!=1&&PrefabManager.instance.facebookSettingsButton!=null&&instance.buttonList.ContainsKey(PrefabManager.instance.facebookSettingsButton))
						{
							instance.buttonList[PrefabManager.instance.facebookSettingsButton].SettingsButtonsToggle();
						}
						if(DataManager.settings["facebookGift"]==0)
						{
							ScoreManager.instance.FBLoginReward=true;
						}
						ScoreManager.instance.showFacebookLoginWindow=true;
						DataManager.settings["facebook"]=1;
						DataManager.settings["facebookQuestion"]=1;
						instance.SavePopUpDate(popUpType,-1);
						DataManager.instance.SaveSettings();
						
						instance.PopUpHide();

						ScoreManager.instance.CallFBLogin();
					};
				break;

				case popUpTypes.rate :
					
					PrefabManager.instance.popUpButton.thisMesh.GetComponent<Renderer>().sharedMaterial.mainTexture=(Texture)Resources.Load("PopUp/PopUp_Rate",typeof(Texture));
					if(PrefabManager.instance.popUpButton.thisMesh.GetComponent<Renderer>().sharedMaterial.mainTexture==null)
					{return;}

					PrefabManager.instance.popUpButton.onReleaseProcedure+=()=>{
						popUpClicked=true;
						
						instance.SavePopUpDate(popUpType,-1);
						
						// The Samsung store uses its own review link. If OpenURL throws, the web
						// link is opened instead.
						if(SManager.storeType==SmartIAPStoreType.Samsung)
						{
							try{
								Application.OpenURL(""+DataManager.samsungReviewURL);
							}catch(System.Exception){
								Application.OpenURL(""+DataManager.samsungReviewURLWeb);
							}
						}
						else
						{
							try{
								Application.OpenURL(""+DataManager.reviewURL);
							}catch(System.Exception){
								Application.OpenURL(""+DataManager.reviewURLWeb);
							}
						}
					};
					if(PrefabManager.instance.popUpFeedback!=null)
					{
						PrefabManager.instance.popUpFeedback.gameObject.SetActive(true);
						PrefabManager.instance.popUpFeedback.onReleaseProcedure+=()=>{
							popUpClicked=true;
							instance.SavePopUpDate(popUpType,-1);
							Application.OpenURL(""+DataManager.feedbackUrl);
						};
					}
				break;

				case popUpTypes.unit :
					
					// The texture path is built from the enum name of objectType.
					PrefabManager.instance.popUpButton.thisMesh.GetComponent<Renderer>().sharedMaterial.mainTexture=(Texture)Resources.Load("PopUp/PopUp_"+((objectTypes)objectType),typeof(Texture));
					if(PrefabManager.instance.popUpButton.thisMesh.GetComponent<Renderer>().sharedMaterial.mainTexture==null)
					{return;}

					PrefabManager.instance.popUpButton.onReleaseProcedure+=()=>{
						instance.popUpClicked=true;
						instance.ToggleSWindow(Scat.u,objectType,true,true);
						Loader.DebugLog("objectType: "+(objectTypes)objectType);
					};
				break;

				case popUpTypes.version :
					
					PrefabManager.instance.popUpButton.thisMesh.GetComponent<Renderer>().sharedMaterial.mainTexture=(Texture)Resources.Load("PopUp/PopUp_version",typeof(Texture));
					if(PrefabManager.instance.popUpButton.thisMesh.GetComponent<Renderer>().sharedMaterial.mainTexture==null)
					{return;}
					PrefabManager.instance.popUpButton.onReleaseProcedure+=()=>{
						popUpClicked=true;
						PopUpHide(-1);
					};

					if(PrefabManager.instance.popUpFeedback!=null)
					{
						PrefabManager.instance.popUpFeedback.gameObject.SetActive(true);
						PrefabManager.instance.popUpFeedback.onReleaseProcedure+=()=>{
							popUpClicked=true;
							Application.OpenURL(""+DataManager.feedbackUrl);
						};
					}
					
					// Showing the version pop-up clears the versionPopUp setting and saves it.
					DataManager.settings["versionPopUp"]=0;
					DataManager.instance.SaveSettings();
				break;
			}
			
			// Dims the screen to 0.8 and moves the pop-up to y 0; PopUpHide uses y == 0 to tell
			// that it is showing.
			PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade",0.8f);
			PrefabManager.instance.fadeScreen.gameObject.layer=25;
			
			PrefabManager.instance.popUpButton.transform.parent.position=new Vector3(0f,0f,-2f);

			popUpShowing=true;
			buttonLayer=26;
			
			DataManager.popUpDate=System.DateTime.Now.AddMinutes(20);
		}
		
		if(PrefabManager.instance.popUpCloseButton!=null)
		{
			PrefabManager.instance.popUpCloseButton.onReleaseProcedure+=()=>{
				instance.PopUpHide(popUpType);
			};
		}
	}

	/// <summary>
	/// The key is "PopUpDate" plus the type's enum name. The value is -1 after a click or
	/// GameManager.getTime() after a close, and CheckPopUp treats any nonzero value as already
	/// handled.
	/// </summary>
	void SavePopUpDate(int popUpType,int sec)
	{
		PlayerPrefs.SetInt("PopUpDate"+(popUpTypes)popUpType,sec);
		PlayerPrefs.Save();
	}

	internal void PopUpHide(int popUpType=-1)
	{
		// The pop-up is put away, at y 22, only if it is currently at y 0, so hiding it again only
		// resets the flag and the layer.
		if(PrefabManager.instance.popUpButton!=null&&PrefabManager.instance.popUpButton.transform.parent!=null&&PrefabManager.instance.popUpButton.transform.parent.position.y==0f)
		{
			PrefabManager.instance.popUpButton.transform.parent.position=new Vector3(0f,22f,-2f);
			PrefabManager.instance.popUpButton.thisMesh.GetComponent<Renderer>().sharedMaterial.mainTexture=null;
			
			PrefabManager.instance.fadeScreen.gameObject.layer=1;
			PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade",0f);
			if(PrefabManager.instance.popUpFeedback!=null)
			{
				PrefabManager.instance.popUpFeedback.gameObject.SetActive(false);
			}
		}
		// The default -1 skips saving. The version pop-up's own button hides with -1, so it stores
		// nothing.
		if(popUpType!=-1)
		{
			SavePopUpDate(popUpType,GameManager.getTime());
		}
		popUpShowing=false;
		// buttonLayer goes back to GameManager.layerButtons unless it is 30 or a shop window is
		// open.
		if(buttonLayer!=30&&!shopAcornWindow.windowOpen&&!shopLeafWindow.windowOpen)
		{buttonLayer=GameManager.layerButtons;}
	}
}
