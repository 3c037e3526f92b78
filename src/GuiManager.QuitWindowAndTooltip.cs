/*
 * Shows and hides a quit confirmation window by moving its object off and onto layer 1, which the
 * checks treat as hidden. While the window is up, time stops and audio is muted. On close, the
 * input layer, touch camera and fade backdrop go back to how they were. Quitting closes the window
 * without restoring sound, blocks input, fades in the loading screen and exits after half a
 * second. Tooltip requests run the ShowTooltip coroutine when settings and per-tooltip seen flags
 * allow, and otherwise hide the tooltip.
 */
using UnityEngine;
using System.Collections;

public partial class GuiManager : MonoBehaviour {
#region toggle quit window
    internal void ToggleQuitWindow(bool state, bool startSound = true) {
        int layer = (int) guiLayer.quitWindow;

        // On the map menu with sWindowOpen set, the window uses a separate layer so it draws over
        // the scores.
        if(GameManager.instance.gameScene == gameScenes.mapMenu && sWindowOpen) 
            layer = (int) guiLayer.quitWindowOverScores;
            
        // Show Quti Window
        if(state && PrefabManager.instance.quitWindow != null && 
            PrefabManager.instance.quitWindow.gameObject.layer == 1 &&
            buttonLayer != (int) guiLayer.none &&
            PrefabManager.instance.loadingScreen.gameObject.layer == 1) {

            // Saved so that closing can restore this button layer.
            oldButtonLayer = buttonLayer;
            buttonLayer = layer;

            // The previous camera is stored only when it differs, so closing restores it only if
            // it was actually swapped.
            if (touchCamera != thisTransform.GetComponent<Camera>()) {
                oldTouchCamera = touchCamera;
                touchCamera = thisTransform.GetComponent<Camera>();
            }

            if (PrefabManager.instance.fadeScreen != null) {
                // A hidden fade screen becomes a half-opacity backdrop. fadeWasShowing records
                // that this method turned it on.
                if (PrefabManager.instance.fadeScreen.gameObject.layer == 1 && 
                            !sWindowOpen) {
                    fadeWasShowing = false;
                    PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade", 0.5f);
                    PrefabManager.instance.fadeScreen.gameObject.layer = (int)guiLayer.fakeFade;
                } else {
                    fadeWasShowing = true;
                }
            }

            GameManager.SetLayer(PrefabManager.instance.quitWindow, layer);
            AudioManager.instance.MuteMusic(true);
            AudioManager.instance.MuteLoopingSound(true);
            AudioManager.instance.MuteSfx(true);
            Time.timeScale = 0f;
        } else if(!state && PrefabManager.instance.quitWindow != null && 
                    PrefabManager.instance.quitWindow.gameObject.layer != 1){
            // Hide quit window
            Time.timeScale = 1f;

            // The fade is hidden only if this method showed it.
            if (!fadeWasShowing && PrefabManager.instance.fadeScreen != null) {
                PrefabManager.instance.fadeScreen.gameObject.layer = 1;
                PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade", 0f);
            }

            GameManager.SetLayer(PrefabManager.instance.quitWindow, 1);

            if (oldTouchCamera != null) {
                touchCamera = oldTouchCamera;
                oldTouchCamera = null;
            }

            // Closing over the level's open pause window returns to the pause menu layer and keeps
            // time stopped, so audio stays muted.
            if (GameManager.instance.gameScene == gameScenes.level && 
                            PrefabManager.instance.pauseWindow.gameObject.activeSelf) {
                buttonLayer = (int) guiLayer.pauseMenuLevel;
                Time.timeScale = 0;
            } else if (startSound) {
                buttonLayer = oldButtonLayer;
                AudioManager.instance.MuteMusic(false);
                AudioManager.instance.MuteLoopingSound(false);
                AudioManager.instance.MuteSfx(false);
            }            
        }
    }
#endregion
#region quit app

    internal IEnumerator QuitApp() {
        instance.ToggleQuitWindow(false, false);
        // Setting the layer to none also makes later ToggleQuitWindow(true) calls do nothing.
        buttonLayer = (int) guiLayer.none;

        if (PrefabManager.instance.loadingScreen != null) {
            PrefabManager.instance.loadingScreen.sharedMaterial.SetFloat("_Fade", 1f);
            PrefabManager.instance.loadingScreen.gameObject.layer = (int) guiLayer.fakeFade;
        }

        if (PrefabManager.instance.sCamera != null && 
                PrefabManager.instance.sCamera.gameObject.activeSelf) {
            PrefabManager.instance.sCamera.gameObject.SetActive(false);
        }
        
        yield return new WaitForSeconds(.5f);
                
        Application.Quit();
    }
#endregion

#region tutorials
    internal void NewTooltip(int i, bool forceShow = false) {                   
        // On level 1 a tooltip shows whatever the setting or seen flag says.
        if(GameManager.level == 1 || DataManager.settings["tooltip"] == 1) {
            // An out-of-range index falls through to HideTooltip.
            if (DataManager.tooltipStatus.Length > i){
                if (GameManager.level == 1 || DataManager.tooltipStatus[i] == 0 || i == (int)tooltipTypes.pumpUpSkill || forceShow) {  // Pump up skill can have many spawns.
                    // Stopping first keeps only one ShowTooltip coroutine running.
                    StopCoroutine("ShowTooltip");
                    StartCoroutine("ShowTooltip", i);
                    DataManager.tooltipStatus[i] = 1;
                    tooltipShowing = true;
                }
                return;
            }
        }
        HideTooltip();
    }
#endregion
}
