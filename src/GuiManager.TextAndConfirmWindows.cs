/*
 * Collects GuiManager helpers for text layout, notification badges, the rate pop-up, paused-time
 * animation and confirm windows. Windows are shown by moving them to a visible render layer and
 * hidden by returning them to layer 1, while buttonLayer selects which layer's buttons respond.
 * ToggleConfirmWindow relies on a one-level save of buttonLayer and backButtonProcedure, so a show
 * must be paired with its hide before another window saves over the stored values. WrapText
 * measures the rendered mesh as it grows, whereas WordWrap breaks plain strings by character
 * count.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;


public partial class GuiManager : MonoBehaviour {
	
	//////////////////////
	///////////////////////
	
	internal IEnumerator ResetTextColor(TextMesh textMesh){
		// WaitForSeconds runs on scaled time, so the yellow color does not return while
		// Time.timeScale is 0.
		yield return new WaitForSeconds(.8f);
		textMesh.GetComponent<Renderer>().material.color = colorYellow;
	}
	
	
	/// <summary>
	/// Fills the array from the last slot backwards with n's decimal digits, padding the leading
	/// slots with zeros; digits beyond length are dropped. Example: n = 407 with length 5 gives
	/// [0,0,4,0,7].
	/// </summary>
	internal static int[] ToDigitArray(int n, int length) {
        int[] idigits = new int[length];
        for (int i = 0; i < idigits.Length; i++) {
            idigits[idigits.Length - i - 1] = n % 10;
            n /= 10;
        }
        return idigits;
    }
 
    /// <summary>
    /// Counts decimal digits as 1 + floor(log10 n): 999 gives 1 + 2 = 3 and 1000 gives 1 + 3 = 4.
    /// Zero is handled first because Log10(0) is negative infinity.
    /// </summary>
    private static int GetDigitArrayLength(int n) {
        if (n == 0) {
            return 1;
        }
			
        return 1 + (int)System.Math.Log10(n);
    }
	
	
	
	//////////////////////
	///////////////////////
	
	
	#region voids
	
	private void ClearGui(){
		//GuiManager destroyMyChildren
		List<Transform> myChildren = new List<Transform>();
		// Children are copied to a list first because reparenting a child while enumerating
		// transform would change the collection being iterated.
		foreach (Transform child in transform){
			myChildren.Add(child);
		}
		foreach (Transform child in myChildren){
			// Layer 1 is the layer used for hidden windows, so children are hidden
			// as well as moved to the trash container.
			GameManager.SetLayer(child, 1);
			child.SetParent(PrefabManager.instance.trash, false);
			child.gameObject.SetActive(false);
		}
		myChildren.Clear();
		
		
		// The cached references below pointed at the children just moved away, so they are nulled
		// and the button tables emptied so later code cannot reuse them.
		topBarContainer = null;
		bottomBarContainer= null;
		
		selectTopBar= null;
		selectBottomBar= null;
		
		unitSelectWindow= null;
		unitSelectBar= null;
		unitSelectedButtons= null;
		
		actionSelectWindow= null;
		actionSelectBar= null;
		actionSelectedButtons= null;
		selectContinueButton= null;
		
		activeUnitButtonTable.Clear();
		activeActionButtonTable.Clear();
		selectedUnitButtonTable.Clear();
	}
	#endregion
	
	
	
	///////////////////////
	
	#region TEXTMESH
	
	internal static void WrapText(TextMesh textMesh, string text, float lineLength){
		// Null or empty text just clears the mesh.
		if (string.IsNullOrEmpty(text)) {
	        textMesh.text = string.Empty;
	        return;
	    }
		
		
		string[] units = null;
		// Chinese text has no spaces, so each character is a wrap unit; other languages wrap on
		// space-separated words, so punctuation only forms its own unit when it stands apart after
		// a space.
		if (DataManager.language == languages.cn){
			units = new string[text.Length];
			for (int i = 0; i < text.Length; i++){
				units[i] = text[i].ToString();
			}
		} else {
			units = text.Split(new char[] { ' ' });
		}
			
		
		string cText = string.Empty;
		string lastUnit = string.Empty;
		
		// Each unit is appended and written to the mesh before measuring, because the renderer
		// bounds only reflect the mesh's current text; once a line break exists, the bounds width
		// is that of the widest line.
		for (int i = 0; i < units.Length; i++) {
			
			//keep track of last added and then add
			if (i == 0){
				cText = units[0];
				textMesh.text = cText;
			}
			
			
			if (i>0){
				if (DataManager.language == languages.cn){
					cText = cText + units[i];
				} else {
					cText = cText + " " + units[i];
				}
				
				textMesh.text =  string.Empty + cText;
			}
			
			//Actual Wrap
			if(textMesh.GetComponent<Renderer>().bounds.size.x > lineLength){
				// A unit that is a lone punctuation mark, such as a period or closing bracket,
				// would otherwise open the new line, so the previous unit is moved down with it.
				if (units[i] != "." && units[i] != "," && units[i] != "!" && units[i] != "?" && units[i] != ")" && units[i] != "-" && units[i] != ":" && units[i] != "、"){
					cText = cText.Substring(0, cText.Length - units[i].Length);
					cText = cText + "\n" + units[i];
				} else {
					// Removes the punctuation, the previous unit and, outside Chinese, the space
					// before that unit. Example: "go now !" (length 8) drops 1 + 3 + 1 = 5
					// characters, leaving "go ", which becomes "go " + newline + "now!".
					cText = cText.Substring(0, cText.Length - (units[i].Length + lastUnit.Length + (DataManager.language == languages.cn ? 0 : 1)));
					cText = cText + "\n" + lastUnit + units[i];
				}
				textMesh.text = cText;
			}
			
			lastUnit = units[i];
		}
	}
	
	/// <summary>
	/// Breaks text into lines of at most width characters while keeping its existing line breaks.
	/// Every emitted line, the last included, ends with Environment.NewLine, and a width below 1
	/// returns the text unchanged.
	/// </summary>
	public static string WordWrap(string text, int width){
	    int pos, next;
	    StringBuilder sb = new StringBuilder();
		
	    // Lucidity check
	    if (width < 1){
	        return text;
		}
		
	    // Parse each line of text
	    for (pos = 0; pos < text.Length; pos = next)
	    {
	        // Find end of line
	        int eol = text.IndexOf(Environment.NewLine, pos);
			
	        if (eol == -1){
	            next = eol = text.Length;
	        } else {
	            next = eol + Environment.NewLine.Length;
			}
			
	        // Copy this line of text, breaking into smaller lines as needed
	        if (eol > pos){
	            do{
	                int len = eol - pos;
					
	                if (len > width){
	                    len = BreakLine(text, pos, width);
					}
	                sb.Append(text, pos, len);
	                sb.Append(Environment.NewLine);
					
	                // Trim whitespace following break
	                pos += len;
					
	                while (pos < eol && Char.IsWhiteSpace(text[pos])){
	                    pos++;
					}
	            } while (eol > pos);
	        } else {
	            sb.Append(Environment.NewLine); // Empty line
			}
	    }
	    return sb.ToString();
	}
	
	/// <summary>
	/// Returns how many characters of the line starting at pos to keep. It first checks text[pos +
	/// max], one past the limit, so a space right after the width allows a break at exactly max;
	/// callers only pass lines longer than max, so that index stays inside the line.
	/// </summary>
	private static int BreakLine(string text, int pos, int max){
	    // Find last whitespace in line
	    int i = max;
		
	    while (i >= 0 && !Char.IsWhiteSpace(text[pos + i])){
	        i--;
		}
		
	    // If no whitespace found, break at maximum length
	    if (i < 0){
	        return max;
		}
		
	    // Find start of whitespace
	    while (i >= 0 && Char.IsWhiteSpace(text[pos + i])){
	        i--;
		}
		
	    // Return length of text before whitespace
	    return (i + 1);
	}
	
	
	#endregion
	
	
	
	//////////////////////
	///////////////////////
	
	
	
	
	#region Rate Window
	
	
	internal void ToggleRateWindow(bool show = true){
		// The window is reached through the parent of the Yes button; nothing happens if that
		// button has no parent.
		if (PrefabManager.instance.rateSubmitYes.transform.parent != null){
			// Shows only from the hidden layer 1; every other call, including show while already
			// visible, takes the hide branch.
			if (show && PrefabManager.instance.rateSubmitYes.transform.parent.gameObject.layer == 1){
				PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade", .8f);
				PrefabManager.instance.fadeScreen.gameObject.layer = 25;
				
				GameManager.SetLayer(PrefabManager.instance.rateSubmitYes.transform.parent, 26);
				
				// Showing records the rate pop-up through SavePopUpDate and pushes
				// DataManager.popUpDate 30 minutes ahead.
				SavePopUpDate((int)popUpTypes.rate, -1);
				popUpShowing = true;
				
				DataManager.popUpDate = System.DateTime.Now.AddMinutes(30);
			} else {
				PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade", 0);
				PrefabManager.instance.fadeScreen.gameObject.layer = 1;
				
				GameManager.SetLayer(PrefabManager.instance.rateSubmitYes.transform.parent, 1);
				popUpShowing = false;
				
				// Buttons return to the normal layer unless buttonLayer is 30 or any of
				// sWindowOpen, upgradeWindowOpen or dailyWindowOpen is set.
				if (buttonLayer != 30 && !sWindowOpen && !upgradeWindowOpen && !dailyWindowOpen) buttonLayer = GameManager.layerButtons;
			}
		}
	}
	
	public void RateWindowSubmit(){
		// All rate widgets must exist. The star row is hidden, and the Yes and No buttons are
		// shown with the feedback text from TextManager.
		if (PrefabManager.instance.rateText != null && PrefabManager.instance.rateStars[0].transform.parent != null && PrefabManager.instance.rateSubmitNo != null &&PrefabManager.instance.rateSubmitYes != null){
			GameManager.SetLayer(PrefabManager.instance.rateStars[0].transform.parent , 1);
			
			PrefabManager.instance.rateSubmitNo.gameObject.SetActive(true);
			PrefabManager.instance.rateSubmitYes.gameObject.SetActive(true);
			
			PrefabManager.instance.rateText.text = TextManager.GetText("share feedback");
		}
	}
	
	public void HideRateWindow(){
		ToggleRateWindow(false);
	}
	#endregion
	
	//////////////////////
	///////////////////////
	
	
	#region Animation
	
	
	
	private void PlayAnimation(AnimationState state){
		// animationStates acts as a set driven by Animate: PlayAnimation adds without duplicates
		// and StopAnimation removes. Neither call starts the Animate coroutine.
		if (!animationStates.Contains(state)){
			animationStates.Add(state);
		}
	}
	
	private void StopAnimation(AnimationState state){
		if (animationStates.Contains(state)){
			animationStates.Remove(state);
		}
	}
	
	/// <summary>
	/// Runs once per frame until animationStates is empty. While Time.timeScale is 0 normal
	/// animation stops, so each state is forced on at full weight and its time is advanced by the
	/// real seconds since the previous frame.
	/// </summary>
	public IEnumerator Animate(){
		while(animationStates.Count > 0){
			if (Time.timeScale == 0){
				for (int i = 0; i < animationStates.Count; ++i){
					AnimationState state = (AnimationState)animationStates[i];
					state.weight = 1;
					state.enabled = true;
					state.time += Time.realtimeSinceStartup - lastRealTime;
				}
			}
			// lastRealTime is refreshed every frame, paused or not, so while the loop keeps
			// running each paused frame adds only that frame's real time.
			lastRealTime = Time.realtimeSinceStartup;
			yield return new WaitForEndOfFrame();
		}
	}
	
	#endregion
	
	
	
	///////////////////////
	
	#region dynamic change UI
	
	
	
	
	private IEnumerator CustomUnpause(float sec){
		// Resumes time after sec real seconds or on the first new touch, whichever comes first;
		// newTouch is cleared here and must be set elsewhere. Real time is used because scaled
		// waits would not advance while timeScale is 0.
		newTouch = false;
		float stopTime = Time.realtimeSinceStartup + sec;
		while (!newTouch){
			if (Time.realtimeSinceStartup > stopTime){
				break;
			}
			yield return null;
		}
		Time.timeScale = 1f;
	}
	
	#endregion 
	
	
	
	//////////////////////
	///////////////////////
	
	#region Notifications and textsize
	
	
	internal TextMesh CreateNotifAmount(int amount, Vector3 pos){
		Transform textObjectTransform = (Transform)Instantiate(PrefabManager.instance.notifAmount, pos, Quaternion.identity);
		
		TextMesh notif = textObjectTransform.GetComponentInChildren<TextMesh>();
		notif.text = string.Empty + amount;
		if (amount > 9){
			// The checks below are not exclusive, so 120 applies all three shifts, each measured
			// from the text's world position after the previous shift.
			textObjectTransform.position = new Vector3(notif.transform.position.x - 0.025f, notif.transform.position.y + 0.025f, notif.transform.position.z);
		}
		if (amount > 49){
			textObjectTransform.position = new Vector3(notif.transform.position.x - 0.02f, notif.transform.position.y + 0.02f, notif.transform.position.z);	
		}
		if (amount > 99){
			textObjectTransform.position = new Vector3(notif.transform.position.x - 0.02f, notif.transform.position.y + 0.02f, notif.transform.position.z);	
		}
		
		SetNotifTextSize(amount, notif);
		
		return notif;
	}
	
	
	
	internal void SetNotifTextSize(int amount, TextMesh notif){
		// Sizing needs a UIPinkCircle sibling under the text's parent; without one nothing
		// changes. Later thresholds overwrite earlier ones, so 60 ends with character size 0.16
		// and circle scale (1.1, 1, 1).
		Transform pinkCircle = notif.transform.parent.Find("UIPinkCircle");
		if (pinkCircle != null){
			if (amount > 9){
				pinkCircle.localScale = new Vector3(1f, 0.9f, 1f);
				notif.characterSize = 0.15f;
			}
			
			if (amount > 49){
				notif.characterSize = 0.16f;
				pinkCircle.localScale = new Vector3(1.1f, 1f, 1f);
			}
			
			if (amount > 99){
				notif.characterSize = 0.15f;
				pinkCircle.localScale = new Vector3(1.3f, 1.1f, 1f);
			}
		}
	}
	
	#endregion
	
	
	
	//////////////////////
	///////////////////////
	
	#region Confirm Window
	
	
	
	
	
	
	
	internal void ToggleConfirmWindow( Transform window, bool show = false, int layer = 1){
		// Passing only the window hides it, since show defaults to false. Showing needs a layer
		// above 1 that the window is not already on, so a repeated show does nothing.
		if (window != null){
			if (show && layer > 1 && window.gameObject.layer != layer){
				GameManager.SetLayer(window, layer);
				// With aWindowOpen or dailyWindowOpen set, this window's own FadeScreen child
				// stays on the hidden layer 1.
				if (aWindowOpen || dailyWindowOpen){
					window.Find("FadeScreen").gameObject.layer = 1;
				}
				SetButtonLayer(layer, true);
				// The current back procedure is saved before being replaced, so hiding can restore
				// it; the new procedure hides this window.
				instance.SaveBackButtonProcedure();
				backButtonProcedure = delegate() { ToggleConfirmWindow(window); };
				
			} else if (!show && window.gameObject.layer != 1) {
				GameManager.SetLayer(window, 1);
				SetOldButtonLayer();
				instance.SetOldBackButtonProcedure();
			}
		}
	}
	
	/// <summary>
	/// Only one earlier layer is kept, so a second save overwrites the first.
	/// </summary>
	internal void SetButtonLayer(int layer, bool save = false){
		if (save){
			oldButtonLayer = buttonLayer;
		}
		buttonLayer = layer;
	}
	
	internal void SetOldButtonLayer(){
		buttonLayer = oldButtonLayer;
	}
	
	internal void SaveBackButtonProcedure(){
		// A null procedure is not saved, which leaves any earlier saved procedure in place.
		if (backButtonProcedure!=null){
			oldBackButtonProcedure = backButtonProcedure;
		}
	}
	
	internal void SetOldBackButtonProcedure(){
		// The saved procedure is consumed, so a later restore cannot apply it again.
		backButtonProcedure = oldBackButtonProcedure;
		oldBackButtonProcedure = null;
	}
	
	
	
	
	#endregion
}
