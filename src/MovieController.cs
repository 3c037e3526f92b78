/*
 * Plays the intro movie by running one Animation through four named clips in turn, then loads the
 * next scene. Each scene root is moved between layers 1 and 24 as its clip starts and ends. Two
 * coroutines race: IntroMovie plays to the end, while CheckTap waits for a touch. Whichever
 * finishes first stops the other by name and calls NextScene, so the load is requested once. The
 * private Play and Sound methods have no callers here; they are triggered as animation events.
 */
using UnityEngine;
using System.Collections;

//---------------------------------------------------------------------------------------------
// Intro Movie Scene
// handles the Intro Movie.
//---------------------------------------------------------------------------------------------

public class MovieController : MonoBehaviour 
{
	public Transform thisTransform				= null;
	public Animation thisAnimation				= null;
	public Transform scene1						= null;
	public Transform scene2						= null;
	public Transform scene3						= null;
	public Transform scene4						= null;
	public Transform movieCamera				= null;
	public Transform tree						= null;
	public Transform truck						= null;
	public Transform jackBoss					= null;
	public Transform jackAxe					= null;
	public Transform jackChainsaw				= null;


	public Transform skipButton					= null;

	//-------------------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------------------
	public void Awake ()
	{
		OwnAwake();
	}
	//-------------------------------------------------------------------------------------------
	// Set current level and required layers
	//-------------------------------------------------------------------------------------------
	private void OwnAwake ()
	{
		GameManager.level = 1;
		// Putting these clips on layer 2 means the later CrossFade into them fades only clips on
		// that same layer, and they take priority over lower-layer clips such as idle.
		jackBoss.GetComponent<Animation>()["boost"].layer = 2;
		jackChainsaw.GetComponent<Animation>()["attack1"].layer = 2;

	}

	//-------------------------------------------------------------------------------------------
	//-------------------------------------------------------------------------------------------
	public void Start () 
	{
		OwnStart();
	}
	//-------------------------------------------------------------------------------------------
	// if the screen is wider than 15:9, some transforms needs to be fixed to fit the picture
	// start the playback and the actual mechanic for pushing the screen as well.
	//-------------------------------------------------------------------------------------------
	private void OwnStart()
	{
		if (GuiManager.instance.cameraHOffset > 0)
		{
			// Worked example: sWidth 16 gives (16-15)/15 ≈ 0.067, so the movie is scaled by about
			// 1.067. sWidth 18 gives 0.2, which is clamped to 0.14. Widths below 15 clamp to 0.
			float scaleDelta = Mathf.Clamp(((GuiManager.instance.sWidth - 15f) / 15f), 0, .14f);

			// Moves the skip button right by the horizontal offset and down by the vertical
			// offset, keeping z, so it stays at the corner of the wider view.
			skipButton.position = new Vector3(skipButton.position.x + GuiManager.instance.cameraHOffset, skipButton.position.y - GuiManager.instance.cameraVOffset, skipButton.position.z);
			thisTransform.localScale *= (1 + scaleDelta);
		}
		// Started by name because each stops the other with StopCoroutine by name; a coroutine
		// started from an IEnumerator could not be stopped by that string.
		StartCoroutine ("IntroMovie");
		StartCoroutine("CheckTap");
	}

	//-------------------------------------------------------------------------------------------
	// For each scene, play the relevant animation, 
	// when finished turn scene off and turn on the next scene
	// wait the length of the animation and repeat until all are finished. 
	//-------------------------------------------------------------------------------------------
	public IEnumerator IntroMovie ()
	{
		// show loading screen here to hide instantiating delay 
		yield return new WaitForSeconds(0.5f);
		// Yielding on StartCoroutine waits until ToggleLoadingScreen has fully finished before the
		// first clip starts.
		yield return StartCoroutine(GuiManager.instance.ToggleLoadingScreen());	//-- hide loading screen
		yield return new WaitForSeconds(0.2f);
		thisAnimation.Play("MovieIntro_Scene1");
		truck.GetComponent<AudioSource>().volume = 0.6f;
		// Waiting exactly the clip length makes the scene swap below happen as the clip ends.
		yield return new WaitForSeconds (thisAnimation ["MovieIntro_Scene1"].length);
		// Moves the finished scene to layer 1 and the next one to layer 24; the same swap repeats
		// for each following scene.
		GameManager.SetLayer(scene1, 1);
		GameManager.SetLayer(scene2, 24);
		thisAnimation.Play ("MovieIntro_Scene2");
		yield return new WaitForSeconds (thisAnimation ["MovieIntro_Scene2"].length);

		GameManager.SetLayer(scene2, 1);
		GameManager.SetLayer(scene3, 24);
		thisAnimation.Play ("MovieIntro_Scene3");
		truck.GetComponent<AudioSource>().volume = 0.8f;
		yield return new WaitForSeconds (thisAnimation ["MovieIntro_Scene3"].length);

		GameManager.SetLayer(scene3, 1);
		GameManager.SetLayer(scene4, 24);
		thisAnimation.Play ("MovieIntro_Scene4");
		truck.GetComponent<AudioSource>().volume = 0.6f;
		// Not yielded on, so the fade runs alongside scene 4. From 0.6 it drops 0.08 every 0.3 s,
		// reaching zero after about eight steps, or roughly 2.4 s.
		StartCoroutine(FadeOutTruckSound());
		yield return new WaitForSeconds (thisAnimation ["MovieIntro_Scene4"].length);
		
		// A tap during the load must not call NextScene a second time.
		StopCoroutine("CheckTap");
		NextScene();
	}
	//-------------------------------------------------------------------------------------------
	// skip the movie if tapping
	//-------------------------------------------------------------------------------------------
	private IEnumerator CheckTap()
	{
		// Polled every 0.1 s, so a tap is acted on up to 0.1 s after it happens.
		while(!GuiManager.instance.newTouch)
			yield return new WaitForSeconds(0.1f);
			
		// Works only because IntroMovie was started by its name string. Stopping it here prevents
		// the end of the sequence from calling NextScene a second time.
		StopCoroutine("IntroMovie");
		NextScene();
	}
	//-------------------------------------------------------------------------------------------
	// move on to next scene.
	//-------------------------------------------------------------------------------------------
	private void NextScene()
	{
		GuiManager.instance.buttonLayer = (int)guiLayer.none;
		// Started on GameManager.instance rather than this object, because a coroutine stops when
		// its MonoBehaviour is destroyed, and this one goes away with the scene being unloaded.
		GameManager.instance.StartCoroutine(GameManager.instance.LoadScene(Loader.nextScene));
	}
	//-------------------------------------------------------------------------------------------
	// fade out volume on truck sound playback 
	//-------------------------------------------------------------------------------------------
	public IEnumerator FadeOutTruckSound ()
	{
		// The null check ends the fade if the truck has been destroyed. The loop exits once the
		// volume reaches zero.
		while (truck != null && truck.GetComponent<AudioSource>().volume > 0)
		{
			yield return new WaitForSeconds (0.3f);
			truck.GetComponent<AudioSource>().volume -= 0.08f;
		}
	}
	//-------------------------------------------------------------------------------------------
	// anim events
	//-------------------------------------------------------------------------------------------
	private void PlayBoss ()
	{
		// Blends into boost over 0.2 s and plays its sound in the same event.
		jackBoss.GetComponent<Animation>().CrossFade("boost", 0.2f);
		SoundTimber();
	}
	private void PlayAxe ()
	{
		jackAxe.GetComponent<Animation>().CrossFade("walk", 0.2f);
		SoundJackGrunt();
	}
	private void PlayChainsaw ()
	{
		jackChainsaw.GetComponent<Animation>().CrossFade("attack1", 0.2f);
		// The chainsaw attack also shakes the tree, so both start on the same frame.
		PlayTreeShake();
		SoundChainSaw();
	}
	private void PlayTreeShake ()
	{
		tree.GetComponent<Animation>().Play("shake");
	}
	private void PlayIdle (Transform trans)
	{
		// The caller passes the object to return to idle, so one method serves any character with
		// an idle clip.
		trans.GetComponent<Animation>().CrossFade("idle", 0.1f);
	}
	
	private void SoundChainSawIdle()
	{
		jackChainsaw.GetComponent<AudioSource>().Play();
	}
	private void SoundChainSaw()
	{
		AudioManager.instance.PlayCollection(audioTypes.chainsaw, CameraController.instance.audioListener.transform.position, true);
	}
	public void SoundTruckIdle()
	{
		truck.GetComponent<AudioSource>().Play();
	}
	private void SoundTruckStart()
	{
		AudioManager.instance.PlayCollection(audioTypes.truck, CameraController.instance.audioListener.transform.position,true);
		// Starts the idle sound 0.6 s before the start clip ends, so the two overlap. For example,
		// a 3 s clip starts idle at 2.4 s. Invoke finds SoundTruckIdle by its name string.
		Invoke("SoundTruckIdle", AudioManager.instance.GetClip(audioTypes.truck).length - .6f);
	}
	private void SoundTimber()
	{
		AudioManager.instance.PlayCollection(audioTypes.jackBoost, CameraController.instance.audioListener.transform.position, true );
	}
	private void SoundAxe()
	{
		AudioManager.instance.PlayCollection(audioTypes.axeTreeDouble, CameraController.instance.audioListener.transform.position, true);
	}
	private void SoundJackGrunt()
	{
		AudioManager.instance.PlayCollection(audioTypes.jackGrunt, CameraController.instance.audioListener.transform.position, true);
	}
	private void SoundDanger()
	{
		AudioManager.instance.PlayCollection(audioTypes.waveMessage, CameraController.instance.audioListener.transform.position, true);
	}

	private void SoundKokoAngry()
	{
		AudioManager.instance.PlayCollection(audioTypes.apeStart, CameraController.instance.audioListener.transform.position, true);
	}
}
