/*
 * Routes player input for levels, handles the Escape key in every scene, and lays out the main
 * menu and map menu when they load. DetectTouchLevel runs one pass per frame. Each touch is
 * raycast first against the button layer through touchCamera, then against the collect layer
 * through the game camera, and otherwise steers the hero left or right of his screen position. The
 * pressed collider and its controller are kept in shared fields from a touch's Began phase until
 * its Ended phase. MainMenuUI and MapMenuUI shift and scale elements by cameraHOffset and
 * cameraVOffset, then start routines that wait, fade the loading screen and play show animations.
 * buttonLayer gates which buttons respond: guiLayer.none while menus animate,
 * GameManager.layerButtons once ready, and 26 while a pop-up shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GuiManager : MonoBehaviour
{
	/// <summary>
	/// Clears press state, then loops forever. Touches are handled in index order and share the
	/// buttonCollider and touchController fields, so a second finger's Began overwrites the first
	/// finger's pending press.
	/// </summary>
	public IEnumerator DetectTouchLevel()
	{
		playerTouchTime = 0;
		buttonCollider = null;
		touchController = null;
		gotSwipe = false;
		couldBeSwipe = false;
		touchIdle = Time.time;
		while(true)
		{
			// Zeroing xSpeed at the start of every running frame means a speed set in an earlier
			// frame does not carry past this line; any movement this frame has to be set again by
			// the touch handling below.
			if(GameManager.instance.gameState == gameStates.running && PlayerController.instance != null)
			{
				PlayerController.instance.xSpeed = 0f;
			}
			
			if(Input.touchCount == 0)
			{
				// The mouse reads the layer mask that the menus' loops set each frame; here it follows buttonLayer.
				touchLayerMask = 1 << buttonLayer;
				DetectMouseInput();
			}
			else
			{
				for(int i = 0; i < Input.touchCount; i++)
				{
					touch = Input.GetTouch(i);
					touchRay = touchCamera.ScreenPointToRay(touch.position);
					// Began, Moved and Stationary are all treated as a held touch; Ended and
					// Canceled go to the release branch.
					if(touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled)
					{
						// A new press forgets the previous target, so a release only acts on what
						// this touch hit when it began.
						if(touch.phase == TouchPhase.Began)
						{
							newTouch = true;
							buttonCollider = null;
							touchController = null;
						}
						// Only a Began hit records a button. Later phases over a button do
						// nothing, and because this branch is taken, a finger resting on a button
						// never steers the hero.
						if(Physics.Raycast(touchRay, out touchHit, float.PositiveInfinity, 1 << buttonLayer))
						{
							if(touch.phase == TouchPhase.Began && touchHit.collider != null)
							{
								buttonCollider = touchHit.collider;
								// A collider missing from buttonList still becomes buttonCollider
								// but with a null controller, so its release is ignored.
								if(buttonList.ContainsKey(buttonCollider.transform))
								{
									touchController = buttonList[buttonCollider.transform];
									if(touchController != null && touchController.buttonActive)
									{
										touchController.OnPress();
									}
								}
							}
						}
						else
						{
							// Collectables are hit with the game camera's ray, not touchCamera's,
							// since they sit in the world view.
							collectRay = CameraController.instance.thisCamera.ScreenPointToRay(touch.position);
							if(Physics.Raycast(collectRay, out collectHit, float.PositiveInfinity, 1 << collectLayer))
							{
								// Recorded only on Began; the release branch collects it without
								// raycasting again, so the item is taken wherever the finger
								// lifts.
								if(touch.phase == TouchPhase.Began && collectHit.collider != null)
								{
									buttonCollider = collectHit.collider;
								}
							}
							else if(PlayerController.instance != null && PlayerController.instance.actionState != NpcController.actionStates.dead && PlayerController.instance.movable && PlayerController.instance.groundContact != PlayerController.groundContacts.air)
							{
								// Steering needs a live, movable hero who is not in the air.
								// touchIdle is refreshed even when neither direction is allowed,
								// so any held touch on empty space counts as activity.
								touchIdle = Time.time;
								
								//MOVE
								playerScreenPos = CameraController.instance.thisCamera.WorldToScreenPoint(PlayerController.instance.thisTransform.position);
								// A 10 pixel dead zone: with the hero at screen x 400, touches
								// right of 410 move right, left of 390 move left, and 390 to 410
								// do nothing.
								if(touch.position.x - 10f > playerScreenPos.x)
								{
									if(playerRightAllowed)
									{
										PlayerController.instance.moveRightProcedure();
									}
								}
								else if(touch.position.x + 10f < playerScreenPos.x)
								{
									if(playerLeftAllowed)
									{
										PlayerController.instance.moveLeftProcedure();
									}
								}
							}
						}
					}
					else
					{
						// Any touch that ends stops camera movement, including one that was not
						// pressing anything.
						CameraController.instance.CameraMoveStop();
						if(buttonCollider != null)
						{
							if(buttonCollider.gameObject.layer == collectLayer)
							{
								if(GameManager.instance.collectControllerTable.ContainsKey(buttonCollider.transform))
								{
									GameManager.instance.collectControllerTable[buttonCollider.transform].Collect(true);
								}
							}
							else if(touchController != null)
							{
								if(touchController.buttonActive)
								{
									touchController.UnPress();
								}
								// UnPress runs whether or not the finger is still on the button.
								// OnRelease needs the end ray to hit the same collider again, so
								// dragging off a button cancels it. buttonActive is read again
								// after UnPress.
								if(buttonCollider.Raycast(touchRay, out touchHit, float.PositiveInfinity) && touchController.buttonActive)
								{
									touchController.OnRelease(true);
								}
							}
						}
					}
				}
			}
			
			// The hero is flagged for an idle target check once no moving touch has come for more
			// than touchIdleMax seconds and he is not attacking; a moving touch or an attack clears it.
			// PlayerController.instance is read here with no null test, unlike the checks above.
			if(!PlayerController.instance.attacking && touchIdle + touchIdleMax < Time.time)
			{
				PlayerController.instance.idleTargetCheck = true;
			}
			else
			{
				PlayerController.instance.idleTargetCheck = false;
			}
			
			CatchQuit();
			
			yield return null;
		}
	}
	
	/// <summary>
	/// Acts only on the release of Escape while backButtonAllowed is set and no tooltip shows; the
	/// action then depends on the current scene.
	/// </summary>
	private void CatchQuit()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && backButtonAllowed && !tooltipShowing)
		{
			// An open window's own back action (backButtonProcedure, set as it shows) closes it.
			if(backButtonProcedure != null)
			{
				backButtonProcedure();
			}
			else if(GameManager.instance.gameScene == gameScenes.mainMenu)
			{
				ToggleQuitWindow(true);
			}
			else if(GameManager.instance.gameScene == gameScenes.mapMenu)
			{
				// In the map menu, back is ignored while the parent of sWaitText, or the object of
				// facebookLoginWindowText, is on any layer other than 1.
				if(PrefabManager.instance.sWaitText.transform !=null && PrefabManager.instance.sWaitText.transform.parent.gameObject.layer != 1)
				{
					return;
				}
				if(PrefabManager.instance.facebookLoginWindowText.transform != null && PrefabManager.instance.facebookLoginWindowText.gameObject.layer != 1)
				{
					return;
				}
				// Leaving the map needs no tutorial step and every window closed. Both shop
				// windows must exist; if either is null, Escape does nothing here.
				if(DataManager.mapTutorial == 0 && !upgradeWindowOpen && !aWindowOpen && !dailyWindowOpen && !galleryWindowOpen && !sWindowOpen && shopAcornWindow != null && !shopAcornWindow.windowOpen && shopLeafWindow != null && !shopLeafWindow.windowOpen)
				{
					StartCoroutine(MapMenuBack());
				}
			}
			else if(GameManager.instance.gameScene == gameScenes.level)
			{
				// Ignored after the level finishes and on level 1. The first press opens the pause
				// window; a press while it is active opens the quit window.
				if(GameManager.instance.gameState != gameStates.finished && GameManager.level != 1)
				{
					if(!PrefabManager.instance.pauseWindow.gameObject.activeSelf)
					{						
						TogglePauseWindow(true);
					}
					else
					{
						ToggleQuitWindow(true);
					}
				}
			}
			else if(GameManager.instance.gameScene == gameScenes.selectMenu)
			{
				SelectWindowBack();
			}
			else if(GameManager.instance.gameScene == gameScenes.unlockMenu || GameManager.instance.gameScene == gameScenes.luckyDraw)
			{
				ToggleQuitWindow(true);
			}
		}
	}
	
	/// <summary>
	/// On the main menu it quits the app. Elsewhere it closes the quit window, puts time scale back
	/// to 1 so the map menu does not load slowed or stopped, marks the game finished and loads the
	/// map menu.
	/// </summary>
	internal void QuitButton()
	{
		if(GameManager.instance.gameScene == gameScenes.mainMenu)
		{
			instance.StartCoroutine(instance.QuitApp());
		}
		else
		{
			ToggleQuitWindow(false);
			if(Time.timeScale != 1f)
			{
				Time.timeScale = 1f;
			}
			// Marking the state finished before loading also makes CatchQuit ignore Escape in the
			// level from here on.
			GameManager.instance.gameState = gameStates.finished;
			GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("MapMenu"));
		}
	}
	
	internal void FakeV()
	{
		return;
	}
	internal void FakeD()
	{
		return;
	}
	
	private void MainMenuUI()
	{
		// Buttons stay off until MainMenuUIRoutine enables them at its end.
		buttonLayer = (int)guiLayer.none;
		
		// _Fade is forced to 1 before MainMenuUIRoutine calls ToggleLoadingScreen.
		if(PrefabManager.instance.loadingScreen.sharedMaterial.GetFloat("_Fade") != 1f)
		{
			PrefabManager.instance.loadingScreen.sharedMaterial.SetFloat("_Fade", 1f);
		}
		
		DataManager.instance.CheckDate();
		
		// The scale grows with the smaller offset. If cameraVOffset is 2.5 and the horizontal one
		// is larger: 1 + (1 - 7.5 / 10) = 1.25. If cameraHOffset is 1.25: 1 + (1 - 5 / 6.25) =
		// 1.2. With both offsets zero the else branch gives exactly 1.
		if((cameraHOffset != 0f || cameraVOffset != 0f) && cameraHOffset > cameraVOffset)
		{
			PrefabManager.instance.credits.localScale = new Vector3(1f + (1f - 7.5f / (7.5f + cameraVOffset)), 1f + (1f - 7.5f / (7.5f + cameraVOffset)), 1f);
		}
		else
		{
			PrefabManager.instance.credits.localScale = new Vector3(1f + (1f - 5f / (5f + cameraHOffset)), 1f + (1f - 5f / (5f + cameraHOffset)), 1f);
		}
		
		if(DataManager.language != languages.cn)
		{
			// The save slot window is shifted down 10 units and its animation sampled at that
			// spot; MainMenuUIRoutine moves it back up 10 units after 0.05 seconds.
			PrefabManager.instance.saveSlotWindow.position = new Vector3(PrefabManager.instance.saveSlotWindow.position.x, PrefabManager.instance.saveSlotWindow.position.y - 10f, PrefabManager.instance.saveSlotWindow.position.z);
			PrefabManager.instance.saveSlotWindow.GetComponent<Animation>().Sample();
			ShowMessageBubble();
		}
		
		// The top and bottom bars move out by cameraVOffset. The settings and store buttons move
		// left by cameraHOffset, and the two social buttons and the sign-in move right. Each
		// optional button is null-checked first.
		if(cameraHOffset != 0f || cameraVOffset != 0f)
		{
			if(cameraHOffset > 0f || cameraVOffset > 0f)
			{
				// With sWidth 20 and sHeight 10 the background becomes 20 by 20 with local y = 10
				// - 5 = 5.
				PrefabManager.instance.mainMenuBG.localScale = new Vector3(sWidth, sWidth, 1f); 
				PrefabManager.instance.mainMenuBG.localPosition = new Vector2(0f, PrefabManager.instance.mainMenuBG.localScale.y / 2f - sHeight / 2f);
			}
			
			PrefabManager.instance.mainMenuTopBar.position = new Vector2(0f, cameraVOffset);
			PrefabManager.instance.mainMenuBottomBar.position = new Vector2(0f, -cameraVOffset);
			
			PrefabManager.instance.settingsButton.transform.localPosition = new Vector2(PrefabManager.instance.settingsButton.transform.localPosition.x - cameraHOffset, PrefabManager.instance.settingsButton.transform.localPosition.y);
			
			if(DataManager.language != languages.cn)
			{
				PrefabManager.instance.facebookButton.localPosition = new Vector2(PrefabManager.instance.facebookButton.localPosition.x + cameraHOffset, PrefabManager.instance.facebookButton.localPosition.y);
				PrefabManager.instance.twitterButton.localPosition = new Vector2(PrefabManager.instance.twitterButton.localPosition.x + cameraHOffset, PrefabManager.instance.twitterButton.localPosition.y);
				if(PrefabManager.instance.facebookSignIn!= null)
				{
					PrefabManager.instance.facebookSignIn.transform.position=new Vector2(PrefabManager.instance.facebookSignIn.transform.position.x+cameraHOffset,PrefabManager.instance.facebookSignIn.transform.position.y);
				}
				if(PrefabManager.instance.mailFeedbackButton != null)
				{
					PrefabManager.instance.mailFeedbackButton.localPosition = new Vector2(PrefabManager.instance.mailFeedbackButton.localPosition.x - cameraHOffset, PrefabManager.instance.mailFeedbackButton.localPosition.y);
				}
				if(PrefabManager.instance.gamecenterButton != null)
				{
					PrefabManager.instance.gamecenterButton.gameObject.SetActive(false);
				}
				if(PrefabManager.instance.googlePlayButton !=null)
				{
					PrefabManager.instance.googlePlayButton.localPosition = new Vector2(PrefabManager.instance.googlePlayButton.localPosition.x - cameraHOffset, PrefabManager.instance.googlePlayButton.localPosition.y);
				}
				if(PrefabManager.instance.googlePlayConnectButton !=null)
				{
					PrefabManager.instance.googlePlayConnectButton.localPosition = new Vector2(PrefabManager.instance.googlePlayConnectButton.localPosition.x - cameraHOffset, PrefabManager.instance.googlePlayConnectButton.localPosition.y);
				}
				
				if(PrefabManager.instance.amazonButton !=null)
				{
					PrefabManager.instance.amazonButton.localPosition = new Vector2(PrefabManager.instance.amazonButton.localPosition.x - cameraHOffset, PrefabManager.instance.amazonButton.localPosition.y);
				}
				if(PrefabManager.instance.amazonConnectButton !=null)
				{
					PrefabManager.instance.amazonConnectButton.localPosition = new Vector2(PrefabManager.instance.amazonConnectButton.localPosition.x - cameraHOffset, PrefabManager.instance.amazonConnectButton.localPosition.y);
				}
				
			}
		}
		
		// Reading material gives this renderer its own material instance, so the brown tint does
		// not reach other users of the shared material.
		PrefabManager.instance.saveSlotTitle.GetComponent<Renderer>().material.color = colorBrown;
		
		PrepareSettingsWindow();
		
		// Started last, so every layout change above is done before the delays and fade begin.
		StartCoroutine(MainMenuUIRoutine());
	}
	
	private IEnumerator MainMenuUIRoutine()
	{
		// The first 0.05 second wait comes before the save slot window is moved back; the second
		// comes before the loading screen fades.
		yield return new WaitForSeconds(0.05f);
		
		if(DataManager.language != languages.cn)
		{
			PrefabManager.instance.saveSlotWindow.position = new Vector3(PrefabManager.instance.saveSlotWindow.position.x, PrefabManager.instance.saveSlotWindow.position.y + 10f, PrefabManager.instance.saveSlotWindow.position.z);		
		}
		
		yield return new WaitForSeconds(0.05f);
		
		yield return StartCoroutine(ToggleLoadingScreen());
		
		yield return new WaitForSeconds(0.3f);
		
		PrefabManager.instance.mainMenuBanner.Play("BannerShow");
		
		yield return new WaitForSeconds(0.15f);
		
		PrefabManager.instance.mainMenuPlayButton.Play("PlayButtonShow");
		
		// Waits the full length of the play button's show clip before starting services or
		// enabling buttons.
		yield return new WaitForSeconds(PrefabManager.instance.mainMenuPlayButton["PlayButtonShow"].length);
		
		// Sign-in services start only for English. The kindle flag chooses between the two store
		// services, each behind its own setting.
		if(DataManager.language == languages.en)
		{
			if(DataManager.kindle)
			{
				if(DataManager.settings["amazon"] == 1)
				{
					ScoreManager.instance.AmazonInit();
				}
			}
			else
			{
				if(DataManager.settings["googlePlay"] == 1)
				{
					ScoreManager.instance.GoogleInit();
				}
			}
			
			yield return new WaitForSeconds(0.5f);
			
			if(DataManager.language != languages.cn && DataManager.settings["facebook"] == 1)
			{
				ScoreManager.instance.CallFBInit();
			}
		}
		
		// Buttons on layer 26 stay live while a pop-up shows instead of the normal layer.
		if(!popUpShowing)
		{
			buttonLayer = GameManager.layerButtons;
		}
		else
		{
			buttonLayer = 26;
		}
	}
	
	/// <summary>
	/// Closes the settings window, fades, swaps the menu bars and share button for the credits,
	/// then starts the closing fade without waiting for it, so a caller yielding on this resumes
	/// while the fade still runs. HideCredits does the reverse.
	/// </summary>
	internal IEnumerator ShowCredits()
	{
		yield return StartCoroutine(ToggleSmallWindow(PrefabManager.instance.settingsWindow));
		yield return StartCoroutine(ToggleLoadingScreen());
		
		PrefabManager.instance.facebookShare.gameObject.SetActive(false);
		PrefabManager.instance.mainMenuTopBar.gameObject.SetActive(false); 
		PrefabManager.instance.mainMenuBottomBar.gameObject.SetActive(false);
		
		PrefabManager.instance.credits.gameObject.SetActive(true);
		
		StartCoroutine(instance.ToggleLoadingScreen());
	}
	internal IEnumerator HideCredits()
	{
		yield return StartCoroutine(ToggleLoadingScreen());
		
		PrefabManager.instance.credits.gameObject.SetActive(false);
		
		PrefabManager.instance.facebookShare.gameObject.SetActive(true);
		PrefabManager.instance.mainMenuTopBar.gameObject.SetActive(true); 
		PrefabManager.instance.mainMenuBottomBar.gameObject.SetActive(true);
		
		StartCoroutine(ToggleLoadingScreen());
	}
	
	private void MapMenuUI()
	{
		if(PrefabManager.instance.loadingScreen.sharedMaterial.GetFloat("_Fade") != 1f)
		{
			PrefabManager.instance.loadingScreen.sharedMaterial.SetFloat("_Fade", 1f);
		}
		
		DataManager.instance.CheckDate();
		
		AudioManager.instance.StartMusic();
		
		// The bars' parents are reset to the stored topBarPos and bottomBarPos before any offset
		// is applied.
		PrefabManager.instance.mapMenuTopBar.transform.parent.position = topBarPos;
		PrefabManager.instance.mapMenuBottomBar.transform.parent.position = bottomBarPos;
		
		if(cameraHOffset != 0f || cameraVOffset != 0f)
		{
			// Buttons on the left edge move left by cameraHOffset; the currency counters, gallery,
			// upgrade, endless and shop buttons move right.
			PrefabManager.instance.mapBackButton.transform.position = new Vector3(PrefabManager.instance.mapBackButton.transform.position.x - cameraHOffset, PrefabManager.instance.mapBackButton.transform.position.y, PrefabManager.instance.mapBackButton.transform.position.z);
			PrefabManager.instance.inviteFriendsButton.transform.position = new Vector3(PrefabManager.instance.inviteFriendsButton.transform.position.x - cameraHOffset, PrefabManager.instance.inviteFriendsButton.transform.position.y, PrefabManager.instance.inviteFriendsButton.transform.position.z);
			PrefabManager.instance.mapSettingsButton.transform.position = new Vector3(PrefabManager.instance.mapSettingsButton.transform.position.x - cameraHOffset, PrefabManager.instance.mapSettingsButton.transform.position.y, PrefabManager.instance.mapSettingsButton.transform.position.z);
			PrefabManager.instance.mapScoreButton.transform.position = new Vector3(PrefabManager.instance.mapScoreButton.transform.position.x - cameraHOffset, PrefabManager.instance.mapScoreButton.transform.position.y, PrefabManager.instance.mapScoreButton.transform.position.z);
			PrefabManager.instance.mapAchievementButton.transform.position = new Vector3(PrefabManager.instance.mapAchievementButton.transform.position.x - cameraHOffset, PrefabManager.instance.mapAchievementButton.transform.position.y, PrefabManager.instance.mapAchievementButton.transform.position.z);
			PrefabManager.instance.buyUnlockMapButton.transform.position = new Vector3(PrefabManager.instance.buyUnlockMapButton.transform.position.x - cameraHOffset, PrefabManager.instance.buyUnlockMapButton.transform.position.y, PrefabManager.instance.buyUnlockMapButton.transform.position.z);			
			PrefabManager.instance.dailyWindowButton.transform.position = new Vector3(PrefabManager.instance.dailyWindowButton.transform.position.x - cameraHOffset, PrefabManager.instance.dailyWindowButton.transform.position.y, PrefabManager.instance.dailyWindowButton.transform.position.z);
			PrefabManager.instance.mapLeafAmount.transform.parent.position = new Vector3(PrefabManager.instance.mapLeafAmount.transform.parent.position.x + cameraHOffset, PrefabManager.instance.mapLeafAmount.transform.parent.position.y, PrefabManager.instance.mapLeafAmount.transform.parent.position.z);
			PrefabManager.instance.mapAcornAmount.transform.parent.position = new Vector3(PrefabManager.instance.mapAcornAmount.transform.parent.position.x + cameraHOffset, PrefabManager.instance.mapAcornAmount.transform.parent.position.y, PrefabManager.instance.mapAcornAmount.transform.parent.position.z);
			
			GalleryManager.instance.galleryButton.transform.position = new Vector3(GalleryManager.instance.galleryButton.transform.position.x + cameraHOffset, GalleryManager.instance.galleryButton.transform.position.y, GalleryManager.instance.galleryButton.transform.position.z);
			PrefabManager.instance.mapUpgradeButton.transform.position = new Vector3(PrefabManager.instance.mapUpgradeButton.transform.position.x + cameraHOffset, PrefabManager.instance.mapUpgradeButton.transform.position.y, PrefabManager.instance.mapUpgradeButton.transform.position.z);
			PrefabManager.instance.mapEndlessButton.transform.position = new Vector3(PrefabManager.instance.mapEndlessButton.transform.position.x + cameraHOffset, PrefabManager.instance.mapEndlessButton.transform.position.y, PrefabManager.instance.mapEndlessButton.transform.position.z);
			PrefabManager.instance.mapShopButton.transform.position = new Vector3(PrefabManager.instance.mapShopButton.transform.position.x + cameraHOffset, PrefabManager.instance.mapShopButton.transform.position.y, PrefabManager.instance.mapShopButton.transform.position.z);
			
			// sCamera takes touchCamera's orthographic size. The window scale below uses the same
			// formula as the main menu credits and is applied to every map window root.
			PrefabManager.instance.sCamera.orthographicSize = touchCamera.orthographicSize;
			if(cameraHOffset > cameraVOffset)
			{
				Vector3 newScale = new Vector3(1f + (1f - 7.5f / (7.5f + cameraVOffset)), 1f + (1f - 7.5f / (7.5f + cameraVOffset)), 1f);
				PrefabManager.instance.sWindow.localScale = newScale;
				DailyRewardManager.instance.window.localScale = newScale;
				AchieveManager.instance.window.localScale = newScale;
				InviteFriends.instance.window.localScale = newScale;
				GalleryManager.instance.transform.localScale = newScale;
				if(shopAcornWindow != null)
				{
					shopAcornWindow.transform.localScale = newScale;
				}
				if(shopLeafWindow != null)
				{
					shopLeafWindow.transform.localScale = newScale;
				}
			}
			else
			{
				Vector3 newScale = new Vector3(1f + (1f - 5f / (5f + cameraHOffset)), 1f + (1f - 5f / (5f + cameraHOffset)), 1f);
				PrefabManager.instance.sWindow.localScale = newScale;
				DailyRewardManager.instance.window.localScale = newScale;
				AchieveManager.instance.window.localScale = newScale;
				InviteFriends.instance.window.localScale = newScale;
				GalleryManager.instance.transform.localScale = newScale;
				if(shopAcornWindow != null)
				{
					shopAcornWindow.transform.localScale = newScale;
				}
				if(shopLeafWindow != null)
				{
					shopLeafWindow.transform.localScale = newScale;
				}
			}
			
			if(PrefabManager.instance.sCamera != null)
			{
				// sCamera's viewport is clipped to the scaled window width less a 0.34 margin on
				// each side. At scale 1 the edges are world x -7.16 and 7.16, turned into viewport
				// fractions.
				Vector3 viewPortPosLeft = touchCamera.WorldToViewportPoint(new Vector3(-7.5f * PrefabManager.instance.sWindow.localScale.x + 0.34f, 0f, 0f));
				Vector3 viewPortPosRight = touchCamera.WorldToViewportPoint(new Vector3(7.5f * PrefabManager.instance.sWindow.localScale.x - 0.34f, 0f, 0f));
				PrefabManager.instance.sCamera.rect = new Rect(viewPortPosLeft.x, 0f, viewPortPosRight.x - viewPortPosLeft.x, 1f);
			}
			
			if(PrefabManager.instance.aCamera != null)
			{
				// aCamera's viewport starts at the window's scaled y of -4.6 and loses that much
				// height, and its orthographic size grows by the same scale.
				Vector3 viewPortPos = touchCamera.WorldToViewportPoint(new Vector3(0f, -4.6f * AchieveManager.instance.window.localScale.y, 0f));
				PrefabManager.instance.aCamera.rect = new Rect(0f, viewPortPos.y, 1f, PrefabManager.instance.aCamera.rect.height - viewPortPos.y);
				PrefabManager.instance.aCamera.orthographicSize = PrefabManager.instance.aCamera.orthographicSize * AchieveManager.instance.window.localScale.y;
			}
			
			if(GalleryManager.instance.galleryCamera != null)
			{
				// With touchCamera at orthographic size 6 the factor is 1.2. The gallery camera
				// drops by half the vertical offset, and its viewport width is clipped 0.19 inside
				// the scaled gallery edges.
				float orthographicSizeFactor = touchCamera.orthographicSize / 5f;
				GalleryManager.instance.galleryCamera.transform.localPosition = new Vector3(GalleryManager.instance.galleryCamera.transform.localPosition.x, GalleryManager.instance.galleryCamera.transform.localPosition.y - cameraVOffset * 0.5f, GalleryManager.instance.galleryCamera.transform.localPosition.z);
				Vector3 viewPortPosLeft = touchCamera.WorldToViewportPoint(new Vector3(-7.5f * GalleryManager.instance.transform.localScale.x + 0.19f, -4.9f * GalleryManager.instance.transform.localScale.y, 0f));
				Vector3 viewPortPosRight = touchCamera.WorldToViewportPoint(new Vector3(7.5f * GalleryManager.instance.transform.localScale.x - 0.19f, -2f * GalleryManager.instance.transform.localScale.y, 0f));
				GalleryManager.instance.galleryCamera.rect = new Rect(viewPortPosLeft.x, 0f, viewPortPosRight.x - viewPortPosLeft.x, GalleryManager.instance.galleryCamera.rect.height);
				GalleryManager.instance.galleryCamera.orthographicSize = GalleryManager.instance.galleryCamera.orthographicSize * orthographicSizeFactor;
			}
		}
		
		// Each map window is prepared after the scaling above, and before the routine that may
		// open one of them.
		PrepareMap();
		PrepareSettingsWindow();
		
		CreateUpgradeWindow();
		
		AchieveManager.instance.PrepareAWindow();
		
		DailyRewardManager.instance.PrepareWindow();
		
		InviteFriends.instance.PrepareWindow();
		
		UpdateAcornFieldsAmount();
		
		// Unmutes sound effects when the setting is on but the first audio source is still muted.
		if(DataManager.settings["sfx"] == 1 && AudioManager.instance.thisAudioSources.Length > 0 && AudioManager.instance.thisAudioSources[0].mute)
		{
			AudioManager.instance.MuteSfx(false);
		}
		
		GameManager.PreSampleAnimation(PrefabManager.instance.mapAxeAnim);
		
		// Started by name, so Unity can stop it later with the same string.
		StartCoroutine("DragMap");
		
		// While level 1 is not done, the map tutorial is forced to step 1.
		if(DataManager.levelDataList[1]["status"] == 0)
		{
			DataManager.mapTutorial = 1;
		}
		
		if(DataManager.mapTutorial == 0)
		{
			if(DataManager.goToAcornMarket == false)
			{
				// The survival tooltip is queued when tooltip 24 is unseen, there is no endless
				// score, and either level 16 is done or special unlock 48 has a level above 0.
				if(DataManager.tooltipStatus[24] == 0 && DataManager.endlessTimeScore == 0 && (DataManager.levelDataList[16]["status"] == 1 || DataManager.specialUnlockDataList[GameManager.IndexOfInt(DataManager.specialUnlockList, 48)]["lv"] > 0))
				{
					survivalTutorial = true;
				}
				else
				{
					if(popUpShowing == false && DataManager.settings["versionPopUp"] == 1)
					{
						PopUpShow(3, -1);
					}
					
					// Ads are only considered in English, with no pop-up or tooltip showing, once
					// level 3 or 6 is done. If no ad is available, CheckPopUp runs instead.
					if(popUpShowing == false && DataManager.language == languages.en && !tooltipShowing && (DataManager.levelDataList[3]["status"] == 1 || DataManager.levelDataList[6]["status"] == 1))
					{
						if(AdsManager.instance.CheckAds())
						{
							AdsManager.instance.ShowAds();
							popUpShowing = true;
						}
						else
						{
							CheckPopUp();
						}
					}
				}
			}
		}
		else
		{
			// During the tutorial the invite button is hidden and MapTutorialButtons takes over
			// for the current step.
			if(PrefabManager.instance.inviteFriendsButton != null)
			{
				PrefabManager.instance.inviteFriendsButton.gameObject.SetActive(false);
			}
			MapTutorialButtons(DataManager.mapTutorial);
		}
		
		StartCoroutine(MapMenuUIRoutine());
	}
	
	/// <summary>
	/// After 0.5 seconds it opens the acorn market or shows tooltips, fades the loading screen,
	/// waits for any pop-up to close by polling every 0.2 seconds, then shows the bars. If a window
	/// is open, the bars stay hidden and buttonLayer is not changed.
	/// </summary>
	private IEnumerator MapMenuUIRoutine()
	{
		yield return new WaitForSeconds(0.5f);
		
		if(DataManager.goToAcornMarket == true)
		{
			shopAcornWindow.ToggleWindow();
			DataManager.goToAcornMarket = false;
		}
		else if(DataManager.mapTutorial == 0 || DataManager.levelDataList[2]["status"] == 1)
		{
			if(survivalTutorial)
			{
				NewTooltip(24);
			}
			if(!tooltipShowing)
			{
				// Tooltip 25 shows when any of levels 5, 9 or 12 is not done, over 30 leaves are
				// held and none were ever bought.
				if((DataManager.levelDataList[5]["status"] == 0 || DataManager.levelDataList[9]["status"] == 0 || DataManager.levelDataList[12]["status"] == 0) && DataManager.leafAmount > 30 && DataManager.leafAmountBuy == 0)
				{
					NewTooltip(25);
				}
			}
		}
		else
		{
			MapTutorialTooltip(DataManager.mapTutorial);
		}
		
		Loader.instance.HideLoadText();
		
		yield return StartCoroutine(ToggleLoadingScreen());
		
		if(popUpShowing)
		{
			buttonLayer = 26;
			while(popUpShowing == true)
			{
				yield return new WaitForSeconds(0.2f);
			}
		}
		
		yield return new WaitForSeconds(0.2f);
		
		if(!sWindowOpen && !upgradeWindowOpen && !dailyWindowOpen && !galleryWindowOpen)
		{
			MapMenuShow();
			// Both shop windows are read here without a null test, unlike MapMenuUI.
			if(!popUpShowing && !shopAcornWindow.windowOpen && !shopLeafWindow.windowOpen)
			{
				buttonLayer = GameManager.layerButtons;
			}
			else
			{
				buttonLayer = 26;
			}
		}
	}
	
	private void MapMenuShow()
	{
		PrefabManager.instance.mapMenuTopBar.Play("TopBarShow");
		PrefabManager.instance.mapMenuBottomBar.Play("BottomBarShow");
	}
	
	/// <summary>
	/// Turns buttons off, hides the tooltip and both bars, and waits 0.5 seconds for them to go
	/// before GameManager loads the main menu.
	/// </summary>
	internal IEnumerator MapMenuBack()
	{
		buttonLayer = (int)guiLayer.none;
		HideTooltip();
		PrefabManager.instance.mapMenuTopBar.Play("TopBarHide");
		PrefabManager.instance.mapMenuBottomBar.Play("BottomBarHide");
		
		yield return new WaitForSeconds(0.5f);
		
		GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("MainMenu"));
	}
}
