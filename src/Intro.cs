/*
 * Shows a centered splash in front of the camera, fading the loading screen out and back in before
 * loading the MainMenu scene. Awake fills in unassigned references by lookup and hides the logo in
 * portrait or unknown orientation; Start then runs the fade only while the logo is still active,
 * and otherwise loads the menu at once.
 */
using UnityEngine;
using System.Collections;

public class Intro : MonoBehaviour {
		
	public Transform thisTransform;
	
	public Renderer loadingScreen;
	
	public Transform logoMesh;
	
	
	public void Awake(){
		OwnAwake();
	}
	
	private void OwnAwake(){
		
		
		if (thisTransform == null) thisTransform = transform;
		
		if (loadingScreen == null) loadingScreen = GameObject.Find("LoadingScreen").GetComponent<Renderer>();
		
		if (logoMesh == null) logoMesh = thisTransform.Find("UIZalneliaLogoMesh");
		
		
		if (Screen.orientation == ScreenOrientation.Unknown || Screen.orientation == ScreenOrientation.Portrait || Screen.orientation == ScreenOrientation.PortraitUpsideDown){
			logoMesh.gameObject.SetActive(false);
		}
		
		
		Application.targetFrameRate = 60;
		useGUILayout = false;
	}
	
	
	public void Start(){
		StartCoroutine(OwnStart());
	}
	
	private IEnumerator OwnStart(){
		thisTransform.position = CameraController.instance.thisCamera.ViewportToWorldPoint(new Vector3(.5f, .5f, 570f));
		if (logoMesh.gameObject.activeSelf){
			yield return new WaitForSeconds(.1f);
			for (int i = 20; i >= 0;--i){
				// _Fade goes from 1 down to 0 in steps of 0.05, one step per frame over 21 frames;
				// the second loop reverses it. Changing the shared material affects every renderer
				// that uses it.
				loadingScreen.sharedMaterial.SetFloat("_Fade",  i * .05f);
				yield return null;
			}
			yield return new WaitForSeconds(2f);
			for (int i = 0; i <= 20; ++i){
				loadingScreen.sharedMaterial.SetFloat("_Fade",  i * .05f);
				yield return null;
			}
		}
		
		Application.LoadLevel("MainMenu");
	}
}
