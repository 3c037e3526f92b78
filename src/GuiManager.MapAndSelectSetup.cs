/*
 * Builds the world map and the pre-level select screen for the partial GuiManager MonoBehaviour,
 * and drives the map tutorial and button pulsing. Map setup walks the placeholder transforms under
 * mapButtons and turns each reachable level into a button. It records every level it handles in
 * buttonLevelsAdded, which the neighbour pass, SetMapTexture and the grey continent buttons then
 * check, so no level is built twice. Pulsing swaps shared materials to dark variants, animates
 * per-renderer colours in a coroutine, then swaps them back. SelectUI sizes the slots and builds
 * whichever select windows apply, then SelectUIRoutine loads the level, pans the camera and opens
 * those windows or goes straight to LevelUI.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GuiManager:MonoBehaviour
{
		/// <summary>
		/// Activates the upgrade reset and upgrade buttons and puts the buy button and upgrade
		/// controller on layer 25, the layer the reset below also restores buttons to.
		/// </summary>
		public void UpgradeTutorialButtons() {
				PrefabManager.instance.upgradeResetButton.ActivateButton();
				PrefabManager.instance.sUnitBuyButton.gameObject.layer = 25;
				PrefabManager.instance.upgradeButtonController.gameObject.layer = 25;
				PrefabManager.instance.upgradeButtonController.ActivateButton();
		}

		/// <summary>
		/// Each of the five progress tests lists every step from 1 to 6 but one, so each step
		/// leaves one group usable: 2 the upgrade button, 3 the shop, 4 the map-unlock buy button,
		/// 5 the level-select buttons and achievements, 6 endless. Step 1 disables all of them. The
		/// daily, score, back, acorn, leaf and gallery buttons are disabled for any progress value,
		/// and values outside 1 to 6 disable only those.
		/// </summary>
		void MapTutorialButtons(int progress) {
				PrefabManager.instance.dailyWindowButton.buttonActive = false;
				PrefabManager.instance.dailyWindowButton.notif.gameObject.SetActive(false);
				PrefabManager.instance.mapScoreButton.buttonActive = false;
				PrefabManager.instance.mapBackButton.buttonActive = false;
				PrefabManager.instance.mapAcornAmountButton.buttonActive = false;
				PrefabManager.instance.mapLeafAmountButton.buttonActive = false;
				GalleryManager.instance.galleryButton.buttonActive = false;
				// Example: progress 5 disables endless, shop, upgrade and map-unlock but skips the
				// level-select and achievement blocks, so only those stay usable.
				if(progress==1 || progress==2 || progress==3 || progress==4 || progress==5) {
						PrefabManager.instance.mapEndlessButton.buttonActive = false;
				}
				if(progress==1 || progress==2 || progress==3 || progress==4 || progress==6) {
						// Level-select buttons are moved to layer 30 rather than flagged inactive.
						// MapTutorialButtonsReset moves them back to 25.
						foreach(KeyValuePair<Transform,ButtonController> element in buttonList) {
								if(element.Value.buttonType==buttonTypes.levelSelect) {
										GameManager.SetLayer(element.Key,30);
								}
						}
				}
				if(progress==1 || progress==2 || progress==4 || progress==5 || progress==6) {
						PrefabManager.instance.mapShopButton.buttonActive = false;
				}
				if(progress==1 || progress==3 || progress==4 || progress==5 || progress==6) {
						PrefabManager.instance.mapUpgradeButton.buttonActive = false;
						// The badge goes to layer 1 while the button is off. The reset puts it
						// back on 25 and reruns the notification check.
						GameManager.SetLayer(PrefabManager.instance.mapUpgradeButton.notif,1);
				}
				if(progress==1 || progress==2 || progress==3 || progress==5 || progress==6) {
						PrefabManager.instance.buyUnlockMapButton.buttonActive = false;
				}
				if(progress==1 || progress==2 || progress==3 || progress==4 || progress==6) {
						PrefabManager.instance.mapAchievementButton.buttonActive = false;
						GameManager.SetLayer(PrefabManager.instance.mapAchievementButton.notif,1);
				}
		}

		/// <summary>
		/// The fade screen is toggled unless it already sits on layer 1. Buttons guarded by a
		/// buttonActive test only get their badge layer and notification refresh when the tutorial
		/// had actually switched them off.
		/// </summary>
		void MapTutorialButtonsReset() {
				if(PrefabManager.instance.fadeScreen.gameObject.layer != 1) {
						StartCoroutine(ToggleFadeScreen(true));
				}
				dragLayer = 27;
				PrefabManager.instance.mapScoreButton.buttonActive = true;
				PrefabManager.instance.mapBackButton.buttonActive = true;
				PrefabManager.instance.mapAcornAmountButton.buttonActive = true;
				PrefabManager.instance.mapLeafAmountButton.buttonActive = true;
				if(!PrefabManager.instance.dailyWindowButton.buttonActive) {
						PrefabManager.instance.dailyWindowButton.buttonActive = true;
						PrefabManager.instance.dailyWindowButton.DailyNotification();
				}
				if(!PrefabManager.instance.mapAchievementButton.buttonActive) {
						PrefabManager.instance.mapAchievementButton.buttonActive = true;
						GameManager.SetLayer(PrefabManager.instance.mapAchievementButton.notif,25);
						PrefabManager.instance.mapAchievementButton.AchievementNotification();
				}
				if(!PrefabManager.instance.buyUnlockMapButton.buttonActive) {
						PrefabManager.instance.buyUnlockMapButton.buttonActive = true;
				}
				if(!PrefabManager.instance.mapAcornAmountButton.buttonActive && DataManager.billing) {
						PrefabManager.instance.mapAcornAmountButton.buttonActive = true;
				}
				if(!PrefabManager.instance.mapShopButton.buttonActive) {
						PrefabManager.instance.mapShopButton.buttonActive = true;
				}
				if(!PrefabManager.instance.mapUpgradeButton.buttonActive) {
						PrefabManager.instance.mapUpgradeButton.buttonActive = true;
						GameManager.SetLayer(PrefabManager.instance.mapUpgradeButton.notif,25);
						PrefabManager.instance.mapUpgradeButton.UpgradeNotification();
				}
				if(!GalleryManager.instance.galleryButton.buttonActive) {
						GalleryManager.instance.galleryButton.buttonActive = true;
				}
				PrefabManager.instance.mapEndlessButton.buttonActive = true;
				// Level-select buttons go back from layer 30 through GameManager.SetLayer on the
				// transform. Upgrade-select buttons only have their own object's layer set.
				foreach(KeyValuePair<Transform,ButtonController> element in buttonList) {
						if(element.Value.buttonType==buttonTypes.levelSelect) {
								GameManager.SetLayer(element.Key,25);
						} else if(element.Value.buttonType==buttonTypes.upgradeSelect) {
								element.Value.gameObject.layer = 25;
						}
				}

				// Tracked only after every control has been restored.
				TrackManager.Track(trackEventNames.tutorialFinish);
		}

		
		#region button Pulsation
		
		/// <summary>
		/// The coroutine is started by name because Unity's StopCoroutine with a string only stops
		/// coroutines started by that string. Stopping ends every PulsateButtonAnim on this
		/// GuiManager, not just the one for this renderer. The dark materials are swapped in first
		/// so the pulse colours the dark variants.
		/// </summary>
		internal void PulsateButton(Renderer meshRenderer,bool state) {
				if(state) {
						SetMaterialsNormalToDark(meshRenderer);
						StartCoroutine("PulsateButtonAnim",meshRenderer);
				} else {
						StopCoroutine("PulsateButtonAnim");
						SetMaterialsDarkToNormal(meshRenderer);
				}
		}

		/// <summary>
		/// Matches each slot by reference against the four normal GUI materials and replaces it
		/// with its dark counterpart. Other materials are left alone. The edited array has to be
		/// assigned back, because sharedMaterials hands out a copy.
		/// </summary>
		void SetMaterialsNormalToDark(Renderer meshRenderer) {
				Material[] materials = meshRenderer.sharedMaterials;
				for(int i=0;i<materials.Length;i++) {
						if(materials[i]==PrefabManager.instance.guiMaterial) {
								materials[i] = PrefabManager.instance.guiMaterialDark;
						} else if(materials[i]==PrefabManager.instance.guiMaterialOpaque) {
								materials[i] = PrefabManager.instance.guiMaterialOpaqueDark;
						} else if(materials[i]==PrefabManager.instance.guiMaterial2) {
								materials[i] = PrefabManager.instance.guiMaterial2Dark;
						} else if(materials[i]==PrefabManager.instance.guiMaterial2Opaque) {
								materials[i] = PrefabManager.instance.guiMaterial2OpaqueDark;
						}
				}
				meshRenderer.sharedMaterials = materials;
		}

		void SetMaterialsDarkToNormal(Renderer meshRenderer) {
				// Reading materials gives per-renderer instances. The colour is reset to 0.5 grey
				// before the shared materials are restored. The pulse has already replaced the dark
				// materials with such instances, so each is known by the name it copied.
				for(int m=0;m<meshRenderer.materials.Length;m++) {
						meshRenderer.materials[m].color = new Color(0.5f,0.5f,0.5f,1);
				}

				Material[] materials = meshRenderer.sharedMaterials;
				for(int i=0;i<materials.Length;i++) {
						// Unity appends " (Instance)" to per-renderer copies. Removing it lets a
						// copy made from a dark material compare equal to that dark material's
						// name.
						string dark = materials[i].name.Replace(" (Instance)","");
						if(dark==PrefabManager.instance.guiMaterialDark.name) {
								materials[i] = PrefabManager.instance.guiMaterial;
						} else if(dark==PrefabManager.instance.guiMaterialOpaqueDark.name) {
								materials[i] = PrefabManager.instance.guiMaterialOpaque;
						} else if(dark==PrefabManager.instance.guiMaterial2Dark.name) {
								materials[i] = PrefabManager.instance.guiMaterial2;
						} else if(dark==PrefabManager.instance.guiMaterial2OpaqueDark.name) {
								materials[i] = PrefabManager.instance.guiMaterial2Opaque;
						}
				}
				meshRenderer.sharedMaterials = materials;
		}

		/// <summary>
		/// colorValue starts at 0.5 and rises at 1.1 per second until it passes 0.8, waits 0.1 s,
		/// then falls until below 0.4 and waits 0.05 s. A 0.4 swing takes about 0.36 s, so one
		/// cycle lasts roughly 0.87 s. Writing through materials creates the per-renderer instances
		/// that SetMaterialsDarkToNormal later matches by name. The loop ends once the renderer is
		/// destroyed.
		/// </summary>
		public IEnumerator PulsateButtonAnim(Renderer meshRenderer) {

				float colorValue = 0.5f;
				bool increase = true;
				while(meshRenderer!=null) {
						if(increase) {
								colorValue+=1.1f*Time.deltaTime;
								if(colorValue>0.8f) {
										increase = false;
										yield return new WaitForSeconds(0.1f);
								}
						} else {
								colorValue-=1.1f*Time.deltaTime;
								if(colorValue<0.4f) {
										increase = true;
										yield return new WaitForSeconds(0.05f);
								}
						}
						// Checked again because the renderer can be destroyed during the
						// WaitForSeconds above.
						if(meshRenderer!=null) {
								for(int m=0;m<meshRenderer.materials.Length;m++) {
										meshRenderer.materials[m].color = new Color(colorValue,colorValue,colorValue,1);
								}
						}
						yield return null;
				}
		}

		#endregion

		
#region Tooltip show Here
		
		/// <summary>
		/// Places the tooltip at a fixed offset of (-7.57, -3.4, -0.2) from the map's current
		/// position and parents it beside mapButtons. It does nothing when no tooltip prefab is
		/// set.
		/// </summary>
		void ShowContinueHere() {
				if(PrefabManager.instance.tooltipContinueHere!=null) {
						Transform tempTooltip = (Transform)Instantiate(PrefabManager.instance.tooltipContinueHere,new Vector3(PrefabManager.instance.map.position.x-7.57f,PrefabManager.instance.map.position.y-3.4f,PrefabManager.instance.map.position.z-0.2f),Quaternion.identity);
						tempTooltip.parent = PrefabManager.instance.mapButtons.parent;
				}
		}
		#endregion

		#region Select
		/// <summary>
		/// nextLevel starts at 200, above any level reached here, so the lowest-numbered unplayed
		/// neighbour wins. nextLevelPos holds where the map centres. It stays at zero if no
		/// neighbour or tutorial button sets it.
		/// </summary>
		void PrepareMap() {
				int nextLevel = 200;
				Vector3 nextLevelPos = new Vector3();
				int levelNumber;
				Transform button=null,nextButton=null,dot1=null,dot2=null;
				foreach(Transform element in PrefabManager.instance.mapButtons) {
						// Placeholder names are "Level" followed by the number, so removing five
						// characters turns "Level12" into 12. A name in any other form makes
						// int.Parse throw.
						levelNumber = int.Parse(element.name.Remove(0,5));
						// A level already created as another level's neighbour is skipped, so it
						// never gets a second button.
						if(!buttonLevelsAdded.Contains(levelNumber)) {
								if(DataManager.levelDataList[levelNumber]["status"]==1) {
										foreach(Transform child in element) {
												child.gameObject.layer = 25;
										}
										if(levelNumber==1) {
												button = (Transform)Instantiate(PrefabManager.instance.mapButtonTutorialDone,element.position,Quaternion.identity);
												button.parent = PrefabManager.instance.map;
												CreateLevelSelectButton(levelNumber,button);
										} else if(DataManager.levelDataList[levelNumber]["unlockKind"]>=0 && CheckCompletedLevelUnlockStatus(levelNumber)) {
												if(DataManager.levelDataList[levelNumber]["unlockKind"]==0) {
														button = (Transform)Instantiate(PrefabManager.instance.mapButtonAnimal,element.position,Quaternion.identity);
														button.parent = PrefabManager.instance.map;
														CreateLevelSelectButton(levelNumber,button);
												} else if(DataManager.levelDataList[levelNumber]["unlockKind"]==8) {
														button = (Transform)Instantiate(PrefabManager.instance.mapButtonItem,element.position,Quaternion.identity);
														button.parent = PrefabManager.instance.map;
														CreateLevelSelectButton(levelNumber,button);
												}
										} else if(DataManager.levelDataList[levelNumber]["percent"]!=100) {
												if(DataManager.levelDataList[levelNumber]["percent"]<35) {
														button = (Transform)Instantiate(PrefabManager.instance.mapButtonDone25,element.position,Quaternion.identity);
														button.parent = PrefabManager.instance.map;
														level25Amount++;
												} else if(DataManager.levelDataList[levelNumber]["percent"]<60) {
														button = (Transform)Instantiate(PrefabManager.instance.mapButtonDone50,element.position,Quaternion.identity);
														button.parent = PrefabManager.instance.map;
														level50Amount++;
												} else {
														button = (Transform)Instantiate(PrefabManager.instance.mapButtonDone75,element.position,Quaternion.identity);
														button.parent = PrefabManager.instance.map;
														level75Amount++;
												}
												CreateLevelSelectButton(levelNumber,button);
										} else {
												// A level at 100 percent uses the placeholder itself
												// as its button, with no prefab instantiated.
												CreateLevelSelectButton(levelNumber,element);
												level100Amount++;
										}

										buttonLevelsAdded.Add(levelNumber);

										// For each path neighbour not yet built, the two dots
										// named after this level inside the neighbour's
										// placeholder are revealed on layer 25.
										for(int i=0;i<DataManager.levelPaths[levelNumber].Length;i++) {
												if(!buttonLevelsAdded.Contains(DataManager.levelPaths[levelNumber][i])) {
														nextButton = PrefabManager.instance.mapButtons.Find("Level"+DataManager.levelPaths[levelNumber][i]);

														if(nextButton!=null) {
																dot1 = nextButton.Find("Level"+levelNumber+"Dot1");
																if(dot1!=null && dot1.gameObject.layer!=25) {
																		dot1.gameObject.layer = 25;
																}

																dot2 = nextButton.Find("Level"+levelNumber+"Dot2");
																if(dot2!=null && dot2.gameObject.layer!=25) {
																		dot2.gameObject.layer = 25;
																}
														}

														// Only neighbours with status 0 whose placeholder is
														// still on layer 1 get a new button. unlockKind 0
														// picks the animal prefab, 8, 11 or 12 the item
														// prefab, and anything else the plain one.
														if(nextButton!=null && DataManager.levelDataList[DataManager.levelPaths[levelNumber][i]]["status"]==0) {
																if(nextButton.gameObject.layer==1) {
																		if(DataManager.levelDataList[DataManager.levelPaths[levelNumber][i]]["unlockKind"]==0) {
																				nextButton=(Transform)Instantiate(PrefabManager.instance.mapButtonAnimal,nextButton.position,Quaternion.identity);
																		} else if(DataManager.levelDataList[DataManager.levelPaths[levelNumber][i]]["unlockKind"]==12 || DataManager.levelDataList[DataManager.levelPaths[levelNumber][i]]["unlockKind"]==8 || DataManager.levelDataList[DataManager.levelPaths[levelNumber][i]]["unlockKind"]==11) {
																				nextButton=(Transform)Instantiate(PrefabManager.instance.mapButtonItem,nextButton.position,Quaternion.identity);
																		} else {
																				nextButton=(Transform)Instantiate(PrefabManager.instance.mapButton,nextButton.position,Quaternion.identity);
																		}
																		CreateLevelSelectButton(DataManager.levelPaths[levelNumber][i],nextButton);
																		nextButton.parent = PrefabManager.instance.map;
																		buttonLevelsAdded.Add(DataManager.levelPaths[levelNumber][i]);
																}

																// If the placeholder was not on layer 1, nextButton
																// is still the placeholder, so its position is the
																// same either way.
																if(DataManager.levelPaths[levelNumber][i]<nextLevel) {
																		nextLevel=DataManager.levelPaths[levelNumber][i];
																		nextLevelPos=nextButton.position;
																}
														}
												}

										}
								} else if(levelNumber==1) {
										button = (Transform)Instantiate(PrefabManager.instance.mapButtonTutorial,element.position,Quaternion.identity);
										CreateLevelSelectButton(levelNumber,button);
										button.parent = PrefabManager.instance.map;
										nextLevelPos = element.position;
								}
						}
				}

				// A saved map position is restored when its x is non-zero. Otherwise the map
				// shifts by minus nextLevelPos, clamped per axis. Example: map at (0,0), target
				// (5,-12), limit (8,6) gives (-5,6).
				if(DataManager.oldMapPos.x!=0) {
						PrefabManager.instance.map.position = DataManager.oldMapPos;
				} else {
						PrefabManager.instance.map.position = new Vector3(Mathf.Clamp(PrefabManager.instance.map.position.x-nextLevelPos.x,-mapDragLimit.x,mapDragLimit.x),Mathf.Clamp(PrefabManager.instance.map.position.y-nextLevelPos.y,-mapDragLimit.y,mapDragLimit.y),PrefabManager.instance.map.position.z);
				}

				// Fog covers the screen size plus 0.1 on each axis.
				PrefabManager.instance.mapFog.localScale = new Vector2(sWidth+0.1f,sHeight+0.1f);

				// Runs before CreateLevelUnlockButtons, so grey continent buttons never count
				// towards the textures. The unlock buttons read the stage that
				// CheckContinentUnlockStatus may have just raised.
				SetMapTexture();

				CheckContinentUnlockStatus();

				CreateLevelUnlockButtons();
		}

		/// <summary>
		/// True only when the level's reward is a unit (kind 0) or action (kind 8) present in its
		/// list with lv 0. A missing entry gives index -1, which fails the bounds checks and
		/// returns false.
		/// </summary>
		bool CheckCompletedLevelUnlockStatus(int level) {
				int index = -1;
				if(DataManager.levelDataList[level]["unlockKind"]==0) {
						index = GameManager.IndexOfInt(DataManager.unitList,DataManager.levelDataList[level]["unlockType"]);
						if(index>=0 && DataManager.unitDataList.Length>index && DataManager.unitDataList[index]!=null && DataManager.unitDataList[index]["lv"]==0) {
								return true;
						}
				} else if(DataManager.levelDataList[level]["unlockKind"]==8) {
						index = GameManager.IndexOfInt(DataManager.actionList,DataManager.levelDataList[level]["unlockType"]);
						if(index>=0 && DataManager.actionDataList.Length>index && DataManager.actionDataList[index]!=null && DataManager.actionDataList[index]["lv"]==0) {
								return true;
						}
				}
				return false;
		}

		/// <summary>
		/// Turns any transform into a clickable level button: layer 25, a unit box collider, a
		/// kinematic rigidbody and a ButtonController holding the level. Callers use
		/// buttonLevelsAdded so each level is set up once.
		/// </summary>
		internal void CreateLevelSelectButton(int buttonLevel,Transform button) {
				button.gameObject.layer = 25;
				BoxCollider tempBC = button.gameObject.AddComponent<BoxCollider>();
				tempBC.size = new Vector3(1,1,1);
				Rigidbody tempRB = button.gameObject.AddComponent<Rigidbody>();
				tempRB.isKinematic = true;
				ButtonController tempButtonCC = button.gameObject.AddComponent<ButtonController>();
				tempButtonCC.buttonType = buttonTypes.levelSelect;
				tempButtonCC.buttonLevel = buttonLevel;
		}

		/// <summary>
		/// Picks the highest threshold level present: 57 reveals continents 2 to 4, 29 reveals 2
		/// and 3, and 17 reveals 2. Levels added only as unplayed neighbours count too.
		/// </summary>
		void SetMapTexture() {
				if(buttonLevelsAdded.Contains(57)) {
						PrefabManager.instance.continent2.gameObject.layer = 25;
						PrefabManager.instance.continent3.gameObject.layer = 25;
						PrefabManager.instance.continent4.gameObject.layer = 25;

				} else if(buttonLevelsAdded.Contains(29)) {
						PrefabManager.instance.continent2.gameObject.layer = 25;
						PrefabManager.instance.continent3.gameObject.layer = 25;
						
				} else if(buttonLevelsAdded.Contains(17)) {
						PrefabManager.instance.continent2.gameObject.layer = 25;
				}
		}

		/// <summary>
		/// Unlock entry 65's amount is the continent stage. Starting at the stored stage, stage i
		/// is reached when no level among indices 0 to 16, 28, 56 or 66 has status 0. complete is
		/// never reset, so after one stage fails no later one can pass. Example: stored 1, first 29
		/// clear, one unfinished below 57 gives 2. The stage is only ever raised, and a raise
		/// refreshes the buy-unlock button.
		/// </summary>
		internal void CheckContinentUnlockStatus() {
				int amount = DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList,65)]["amount"]; 
				bool complete = true;
				int i = amount;
				while(i<5) {
						switch(i) {
						case 0:
								for(int j=0;j<17;j++) {
										if(DataManager.levelDataList.Length>j && DataManager.levelDataList[j]["status"]==0) {
												complete = false;
										}
								}
								if(complete) {
										amount = 1;
								}
								break;
						case 1:
								for(int j=0;j<29;j++) {
										if(DataManager.levelDataList.Length>j && DataManager.levelDataList[j]["status"]==0) {
												complete = false;
										}
								}
								if(complete) {
										amount = 2;
								}
								break;
						case 2:
								for(int j=0;j<57;j++) {
										if(DataManager.levelDataList.Length>j && DataManager.levelDataList[j]["status"]==0) {
												complete = false;
										}
								}
								if(complete) {
										amount = 3;
								}
								break;
						case 3:
								for(int j=0;j<67;j++) {
										if(DataManager.levelDataList.Length>j && DataManager.levelDataList[j]["status"]==0) {
												complete = false;
										}
								}
								if(complete) {
										amount = 4;
								}
								break;
						}
						i++;
				}

				if(amount>DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList,65)]["amount"]){
						DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList,65)]["amount"]=amount;
						if(PrefabManager.instance.buyUnlockMapButton!=null) {
								sItemActiveCheck(PrefabManager.instance.buyUnlockMapButton);
						}
				}
		}

		/// <summary>
		/// Stage 1 to 4 maps to a highest level of 16, 28, 56 or 66. Any other value leaves
		/// maxLevel 0, so no placeholder qualifies. Level 1 is always excluded.
		/// </summary>
		internal void CreateLevelUnlockButtons() {
				int amount = DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList,65)]["amount"];
				if(amount>0) {
						int maxLevel = 0;
						switch(amount) {
						case 1:
								maxLevel = 16;
								break;
						case 2:
								maxLevel = 28;
								break;
						case 3:
								maxLevel = 56;
								break;
						case 4:
								maxLevel = 66;
								break;
						}

						continentUnlockButtons = new GameObject("ContinentUnlockButtons").transform;
						continentUnlockButtons.transform.parent = PrefabManager.instance.map;
						
						int levelNumber;
						Transform button=null;
						foreach(Transform element in PrefabManager.instance.mapButtons) {
								levelNumber = int.Parse(element.name.Remove(0,5));
								if(levelNumber!=1 && levelNumber<=maxLevel) {
										// Child dots are revealed for every placeholder in range,
										// even ones whose level already has a button.
										foreach(Transform child in element) {
												child.gameObject.layer = 25;
										}
										// Grey buttons get no CreateLevelSelectButton, so they
										// have no collider or ButtonController. Each sits 0.05
										// further back in local z inside the
										// ContinentUnlockButtons container.
										if(!buttonLevelsAdded.Contains(levelNumber)){
												if(DataManager.levelDataList[levelNumber]["unlockKind"]==0) {
														button = (Transform)Instantiate(PrefabManager.instance.mapButtonAnimalGrey,element.position,Quaternion.identity);
												} else if(DataManager.levelDataList[levelNumber]["unlockKind"]==12 || DataManager.levelDataList[levelNumber]["unlockKind"]==8 || DataManager.levelDataList[levelNumber]["unlockKind"]==11) {
														button = (Transform)Instantiate(PrefabManager.instance.mapButtonItemGrey,element.position,Quaternion.identity);
												} else {
														button = (Transform)Instantiate(PrefabManager.instance.mapButtonGrey,element.position,Quaternion.identity);
												}
												if(button!=null){
														button.parent = continentUnlockButtons;
														button.localPosition = new Vector3(button.localPosition.x,button.localPosition.y,button.localPosition.z + 0.05f);
														GameManager.SetLayer(button,25);
														buttonLevelsAdded.Add(levelNumber);
												}
										}
								}
						}
				}
		}

		
		/// <summary>
		/// The loading screen's _Fade is forced to 1 before the slot sizes are set. On level 1,
		/// tutorialLevel 0 or 1 rewrites the tree positions, and other values leave them. SFX is
		/// unmuted when the setting is 1 but the first audio source is still muted.
		/// </summary>
		void SelectUI() {
				if(PrefabManager.instance.loadingScreen.sharedMaterial.GetFloat("_Fade")!=1) {
						PrefabManager.instance.loadingScreen.sharedMaterial.SetFloat("_Fade",1);
				}
				SetUnitSlotAmount();
				SetActionSlotAmount();
				if(GameManager.level==1) {
						switch(DataManager.tutorialLevel) {
						case 0:
								DataManager.levelTreePos[1] = new int[2]{8,15};
								break;
						case 1:
								DataManager.levelTreePos[1] = new int[1]{7};
								break;
						}
				}
				AudioManager.instance.StartMusic();
				if(DataManager.settings["sfx"]==1 && AudioManager.instance.thisAudioSources.Length>0 && AudioManager.instance.thisAudioSources[0].mute) {
						AudioManager.instance.MuteSfx(false);
				}
				
				int activeUnitAmount = 0;
				for(int i=0;i<DataManager.unitDataList.Length;i++) {
						if(DataManager.unitDataList[i]["lv"]>0) {
								activeUnitAmount++;
						}
				}
				// The unit window needs at least three units above lv 0, and the action window at
				// least two actions. Both are suppressed on level 1. These flags are only ever
				// cleared here, never set true.
				if(activeUnitAmount<3 || GameManager.level==1) {
						unitSelectInterface = false;
				}
				
				int activeActionAmount = 0;
				for(int i=0;i<DataManager.actionDataList.Length;i++) {
						if(DataManager.actionDataList[i]["lv"]>0) {
								activeActionAmount++;
						}
				}
				if(activeActionAmount<2 || GameManager.level==1) {
						actionSelectInterface = false;
				}

				if(unitSelectInterface || actionSelectInterface) {
						CreateSelectTopBar();
						CreateSelectBottomBar();

						if(unitSelectInterface) {
								CreateUnitSelectWindow();
								CreateUnitSelectBar();
								// Each window is pre-sampled at a temporary position and then
								// moved to selectWindowStartPos below.
								unitSelectWindow.position = new Vector3(-3,3,0);
								GameManager.PreSampleAnimation(unitSelectWindow.GetComponent<Animation>());
						}

						if(actionSelectInterface) {
								CreateActionSelectWindow();
								CreateActionSelectBar();
								actionSelectWindow.position = new Vector3(-2,2,0);
								GameManager.PreSampleAnimation(actionSelectWindow.GetComponent<Animation>());
						}
				}

				if(unitSelectInterface) {
						unitSelectWindow.position = selectWindowStartPos;
				}
				if(actionSelectInterface) {
						actionSelectWindow.position = selectWindowStartPos;
				}

				TrackManager.Track(trackEventNames.pageEnter,2);
				StartCoroutine(SelectUIRoutine());
		}
		/// <summary>
		/// PrepareLevel runs to completion before the enemy check. The camera is placed at
		/// levelWidthOriginal+12 and sent to its start position before the loading screen toggles.
		/// </summary>
		IEnumerator SelectUIRoutine() {
				yield return new WaitForSeconds(0.5f);

				yield return StartCoroutine(GameManager.instance.PrepareLevel());

				if(GameManager.level!=1 && DataManager.levelDataList[GameManager.level]["status"]==0) {
						CheckNewEnemySpotted();
				}

				yield return new WaitForSeconds(0.1f);

				CameraController.instance.thisTransform.position = new Vector3(GameManager.instance.levelWidthOriginal+12,CameraController.instance.thisTransform.position.y,CameraController.instance.thisTransform.position.z);

				yield return new WaitForSeconds(0.01f);

				CameraController.instance.MoveToStartPos();

				Loader.instance.HideLoadText();

				yield return StartCoroutine(ToggleLoadingScreen());

				yield return new WaitForSeconds(0.2f);

				// MoveTo is started, not awaited, and moveFinished is polled every 0.1 s. A new
				// touch ends the pan by jumping to the same target and waiting 0.5 s.
				StartCoroutine(CameraController.instance.MoveTo(GameManager.instance.levelWidthOriginal+11.95f-CameraController.instance.widthOffset));
				while(!CameraController.instance.moveFinished) {
						if(newTouch) {
								CameraController.instance.moveFinished = true;
								CameraController.instance.MoveToInstant(GameManager.instance.levelWidthOriginal+11.95f-CameraController.instance.widthOffset);
								yield return new WaitForSeconds(0.5f);
								break;
						} else {
								yield return new WaitForSeconds(0.1f);
						}
				}

				// Without select windows, the game saves, toggles the loading screen again and
				// goes straight to LevelUI.
				if(unitSelectInterface || actionSelectInterface) {
						StartCoroutine(ToggleSelectWindow());
				} else {
						yield return new WaitForSeconds(0.5f);
						DataManager.instance.SaveData();
						yield return new WaitForSeconds(1f);
						yield return StartCoroutine(ToggleLoadingScreen());
						LevelUI();
				}
		}

		/// <summary>
		/// Scans enemy types from index 1 for the first one not yet defeated whose mesh child under
		/// preShowEnemy is found. The head is looked for at Skeleton/Back/Head, then Skeleton/Head.
		/// The tooltip sits 0.1 left and 0.45 above the hp bar point at z -5. The early return
		/// limits this to one tooltip. An enemy with no head lets the search continue.
		/// </summary>
		void CheckNewEnemySpotted() {
				Transform head = null;
				for(int i=1;i<DataManager.enemyList.Length;i++) {
						if(DataManager.enemyDefeated.Length>i) {
								if(DataManager.enemyDefeated[i] == 0) {
										foreach(Transform child in GameManager.instance.preShowEnemy) {
												if(child.name == GameManager.UppercaseFirst(((objectTypes)DataManager.enemyList[i]).ToString())+"Mesh") {
														head = child.Find("Skeleton/Back/Head");
														if(head==null) {
																head = child.Find("Skeleton/Head");
														}
														if(head!=null) {
																Transform tempTooltip = PrefabManager.instance.enemyTooltip;
																tempTooltip = (Transform)Instantiate(tempTooltip,new Vector3(NpcController.GethpBarPos(DataManager.enemyList[i],head).x-0.1f,NpcController.GethpBarPos(DataManager.enemyList[i],head).y+0.45f,-5),Quaternion.identity);
																tempTooltip.parent = GameManager.instance.preShowEnemy;
																Transform tooltipText = tempTooltip.Find("UITooltipBubbleMesh/Text");
																Transform tooltipTitle = tempTooltip.Find("UITooltipBubbleMesh/Title");
																if(tooltipText!=null) {
																		TextMesh tempText = tooltipText.GetComponent<TextMesh>();
																		if(tempText!=null && GalleryManager.enemyText.Length>i) {
																				tempText.text = GalleryManager.enemyText[i]["title"];
																		}
																}
																if(tooltipTitle!=null) {
																		Renderer titleRenderer = tooltipTitle.GetComponent<Renderer>();
																		titleRenderer.material.color = colorRed;
																}
																return;
														}
												}
										}
								}
						}
				}
		}

		/// <summary>
		/// Owning special unlock 46 or 47 adds one slot, up to 5. Unlock 63's amount then adds
		/// more, with the result kept between the current value and 6. Example: special 46 plus
		/// amount 3 gives 4+1+3=8, clamped to 6.
		/// </summary>
		void SetUnitSlotAmount() {
				selectedUnitsMax = 4;//default 4

				if(DataManager.specialUnlockDataList[GameManager.IndexOfInt(DataManager.specialUnlockList,46)]["lv"]==1 || DataManager.specialUnlockDataList[GameManager.IndexOfInt(DataManager.specialUnlockList,47)]["lv"]==1) {
						selectedUnitsMax = Mathf.Clamp(selectedUnitsMax+1,selectedUnitsMax,5);//add 1
				}

				selectedUnitsMax = Mathf.Clamp(selectedUnitsMax+DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList,63)]["amount"],selectedUnitsMax,6);//add more
		}

		/// <summary>
		/// Unlock 64's amount is added to 2, and the result is kept between 2 and 3. An amount of 2
		/// gives 4, clamped to 3.
		/// </summary>
		void SetActionSlotAmount() {
				selectedActionsMax = 2;//default 2

				selectedActionsMax = Mathf.Clamp(selectedActionsMax+DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList,64)]["amount"],selectedActionsMax,3);//add more
		}

		#endregion
}
