/*
 * Runs one step of a scripted tutorial as a Unity coroutine. Given a tooltip index, it shows the
 * shared tooltip window and fills its text. It then waits on game state, touches or button
 * releases, and either hides the tooltip or chains to the next step through NewTooltip. All steps
 * share the PrefabManager tooltip objects (window, head, hand gesture, arrow, fade), the
 * GuiManager flags newTouch and player*Allowed, and Time.timeScale. Several steps freeze the game
 * with timeScale 0 and hook a one-shot delegate onto a button or player procedure; that delegate
 * restores time and the saved procedure, so the coroutine's next scaled wait ends only after that
 * input. When the switch finishes, the step is marked with status 2 in DataManager.tooltipStatus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GuiManager : MonoBehaviour
{

  /// <summary>
  /// Coroutine for tooltip n, a tooltipTypes value cast to int, so it must be run through
  /// StartCoroutine. WaitForSeconds uses scaled time, so any wait here stalls for as long as
  /// Time.timeScale is 0; the only wait that keeps running while frozen is the per-frame yield in
  /// continuePhase.
  /// </summary>
  public IEnumerator ShowTooltip(int n)
  {
    // Counts 0.1-second wait steps for the cases that give up on a touch after a limit. For
    // example, time < 50 ends after 50 steps, about 5 seconds of scaled time. It is local, so
    // every call starts at 0, and the keepTruckIntact and keepCoconuts loops reset it themselves
    // after each prompt.
    float time = 0;
    // Branches on the window's current layer. When it is 1, the window, and on the map scene the
    // head, is moved to layer 25. Any other layer is taken as a tooltip already on screen, so the
    // previous step's arrow, hand and text are reset before the new step draws its own.
    if (PrefabManager.instance.tooltipWindow.gameObject.layer == 1)
    {
      GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 25);

      if (PrefabManager.instance.tooltipHead != null && GameManager.instance.gameScene == gameScenes.mapMenu)
      {
        GameManager.SetLayer(PrefabManager.instance.tooltipHead, 25);

        // The cap object on the head is activated only when the unlock data for playerCap has an
        // amount above 0; otherwise it is deactivated, so a head reused from an earlier state
        // never keeps a stale cap. Both branches check tooltipCap for null.
        if (DataManager.unlockDataList[GameManager.IndexOfInt(DataManager.unlockList, (int)objectTypes.playerCap)]["amount"] > 0 && PrefabManager.instance.tooltipCap != null)
        {
          PrefabManager.instance.tooltipCap.gameObject.SetActive(true);
        }
        else if (PrefabManager.instance.tooltipCap != null)
        {
          PrefabManager.instance.tooltipCap.gameObject.SetActive(false);
        }
      }

    }
    else
    {
      // Arrow and hand are returned to layer 1 individually, and each only if it exists, because
      // some scenes do not provide every tooltip part.
      if (PrefabManager.instance.tooltipArrow != null)
      {
        GameManager.SetLayer(PrefabManager.instance.tooltipArrow, 1);
      }

      if (PrefabManager.instance.tooltipHandGesture != null)
      {
        GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 1);
      }
      if (PrefabManager.instance.tooltipText != null)
      {
        PrefabManager.instance.tooltipText.text = string.Empty;
      }

      // Short scaled pause between clearing the old tooltip and writing the new text, so the two
      // do not land in the same frame.
      yield return new WaitForSeconds(0.1f);
    }
    // Text is written only if index n exists in DataManager.tooltipText. An out-of-range n leaves
    // the text as it was (empty when the else branch above ran), but the switch below still runs.
    // WrapText receives 10.5 as its wrap argument.
    if (PrefabManager.instance.tooltipText != null && DataManager.tooltipText.Length > n)
    {
      WrapText(PrefabManager.instance.tooltipText, DataManager.tooltipText[n], 10.5f);
    }

    if (PrefabManager.instance.tooltipButtonController != null)
    {
      // Reset so a step that does not choose its own follow-up leaves nextTooltip at 0. Only the
      // mapEndButton, unitInventory, unitSelectSlots and powerupsInventory cases overwrite it,
      // each after its first wait.
      PrefabManager.instance.tooltipButtonController.nextTooltip = 0;
    }

    // In a level, the pause button is switched off while a tooltip runs. Nothing in this method
    // switches it back on.
    if (GameManager.instance.gameScene == gameScenes.level && levelPauseButton != null)
    {
      levelPauseButton.buttonActive = false;
    }

    // Each case drives one tutorial step. Cases ending in NewTooltip hand off to the next step:
    // cameraZoom to fingerMove; twoGoals to keepTruckIntact to useNew2 to getAcorn to
    // pointReached; selectAndPlaceUnits to useFood to keepCoconuts; unitInventory to
    // unitSelectSlots to powerupsInventory. The status line after the switch still runs for the
    // current n after such a hand-off.
    switch (n)
    {
      case (int)tooltipTypes.cameraZoom:
        {
          PrefabManager.instance.tooltipText.alignment = TextAlignment.Left;

          // newTouch is cleared right before the loop, so a touch that happened earlier cannot end
          // this wait at once.
          newTouch = false;
          // Ends on the first of a touch setting newTouch or 50 steps, about 5 seconds of scaled
          // time.
          while (newTouch == false && time < 50)
          {
            yield return new WaitForSeconds(0.1f);
            time++;
          }

          NewTooltip((int)tooltipTypes.fingerMove);
        }
        break;
      case (int)tooltipTypes.fingerMove:
        {
          PrefabManager.instance.tooltipText.alignment = TextAlignment.Center;
          // Only the level-select button for level 1 is moved to layer 25 and pulled to z = -2 so
          // it sits in front; the buttons for all other levels keep their layer and depth.
          foreach (KeyValuePair<Transform, ButtonController> button in buttonList)
          {
            if (button.Value.buttonType == buttonTypes.levelSelect && button.Value.buttonLevel == 1)
            {
              GameManager.SetLayer(button.Key, 25);
              button.Key.position = new Vector3(button.Key.position.x, button.Key.position.y, -2.0f);
            }
          }

          // The hand is placed at fixed coordinates minus cameraHOffset and cameraVOffset, the
          // same offset pattern the other screen-anchored hand positions in this method use.
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(-2.5f - cameraHOffset, -4.3f - cameraVOffset);
          PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tap");
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);
        }
        // No wait and no hide: the fingerMove tooltip and tapping hand stay up, and the coroutine
        // ends at once with status 2 set.
        break;

      case (int)tooltipTypes.twoGoals:
        {

          newTouch = false;
          // Same touch-or-timeout wait as cameraZoom, with a 60-step limit (about 6 seconds).
          while (newTouch == false && time < 60)
          {
            yield return new WaitForSeconds(0.1f);
            time++;
          }
          NewTooltip((int)tooltipTypes.keepTruckIntact);

        }
        break;

      case (int)tooltipTypes.keepTruckIntact:
        {
          // The truck gets 20 health and 20 max health for this step. The player is then made
          // movable with attack range 5, with only rightward movement allowed, and the game is set
          // to running.
          GameManager.instance.bigTruck.health = 20;
          GameManager.instance.bigTruck.maxHealth = 20;
          PrefabManager.instance.tooltipFade.gameObject.layer = 1;
          // The boost button goes to layer 30 here; useNew2 later moves it to layer 25 when it
          // becomes the target.
          PlayerController.instance.coconutBoostController.gameObject.layer = 30;

          PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tapOnce");
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(5.14f - cameraHOffset, 1.87f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);

          PlayerController.instance.movable = true;
          playerRightAllowed = true;
          PlayerController.instance.attackRange = 5.0f;
          GameManager.instance.gameState = gameStates.running;

          // Waits until xSpeed is exactly 1, the value the loop below also compares against.
          // Enemies spawn only after this, and the window goes to layer 1.
          while (PlayerController.instance.xSpeed != 1)
          {
            yield return new WaitForSeconds(0.1f);
          }

          GameManager.instance.SpawnEnemiesInit();

          GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 1);

          // Loops until the boost button becomes active or the player reaches the x of the last
          // entry in levelTreeList. The list must have at least one entry, because Count - 1 is
          // indexed directly.
          while (PlayerController.instance.coconutBoostController.buttonActive == false && PlayerController.instance.thisRigidbody.position.x < GameManager.instance.levelTreeList[GameManager.instance.levelTreeList.Count - 1].position.x)
          {

            // Re-prompt. If 60 steps have passed (about 6 seconds), xSpeed is not 1, and the
            // player is still more than 0.3 short of the last tree, the window returns and the
            // game freezes. Example: the player stops at x = 4 with the last tree at x = 10, so on
            // the 61st step the prompt appears and time restarts from 0.
            if (time > 60 && PlayerController.instance.xSpeed != 1 && PlayerController.instance.thisRigidbody.position.x < GameManager.instance.levelTreeList[GameManager.instance.levelTreeList.Count - 1].position.x - 0.3f)
            {
              GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 25);
              time = 0;
              Time.timeScale = 0;

              // The current procedure is saved before += so the delegate can put it back. The
              // delegate therefore runs once and then removes itself, instead of piling up a new
              // delegate with each prompt.
              Procedure playerRightProcedure = PlayerController.instance.moveRightProcedure;
              PlayerController.instance.moveRightProcedure += delegate
              {
                Time.timeScale = 1;
                PlayerController.instance.moveRightProcedure = playerRightProcedure;
              };

              // With timeScale at 0, this 0.01-second scaled wait finishes only after the
              // moveRight delegate sets timeScale back to 1. The window then returns to layer 1.
              yield return new WaitForSeconds(0.01f);

              GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 1);
            }

            yield return new WaitForSeconds(0.1f);
            time++;
          }
          // After the loop, right movement is disabled and the player is stopped and set to stand.
          // If the loop ended because the tree was reached, the next loop still waits for the
          // boost button to become active; it then waits one more second.
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 1);
          playerRightAllowed = false;
          PlayerController.instance.MoveStop();
          PlayerController.instance.NewActionState(NpcController.actionStates.stand);
          while (PlayerController.instance.coconutBoostController.buttonActive == false)
          {
            yield return new WaitForSeconds(0.1f);
          }
          yield return new WaitForSeconds(1f);

          NewTooltip((int)tooltipTypes.useNew2);


        }
        break;
      case (int)tooltipTypes.useNew2:
        {
          // The boost button moves from layer 30 to 25 and becomes the step's target.
          PlayerController.instance.coconutBoostController.gameObject.layer = 25;

          Procedure coconutBoostProcedure = PlayerController.instance.coconutBoostController.onReleaseProcedure;
          // The one-shot release handler unfreezes the game, sends the window's parent and the
          // hand to layer 1, and restores the saved onReleaseProcedure.
          PlayerController.instance.coconutBoostController.onReleaseProcedure += delegate
          {
            Time.timeScale = 1;
            GameManager.SetLayer(PrefabManager.instance.tooltipWindow.parent, 1);
            GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 1);
            PlayerController.instance.coconutBoostController.onReleaseProcedure = coconutBoostProcedure;
          };

          // The hand's tap animation is driven by PlayAnimation plus the Animate coroutine rather
          // than Animation.Play. The same pairing appears wherever the game is about to be frozen.
          PlayAnimation(PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>()["tap"]);
          StartCoroutine(Animate());
          // The boost button is pulled to z = -2, and the hand is mirrored (x scale -1) and placed
          // 1.9 left of and 1.3 below it.
          PlayerController.instance.coconutBoostController.thisTransform.position = new Vector3(PlayerController.instance.coconutBoostController.thisTransform.position.x, PlayerController.instance.coconutBoostController.thisTransform.position.y, -2f);
          PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(-1f, 1f, 1f);
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(PlayerController.instance.coconutBoostController.thisTransform.position.x - 1.9f, PlayerController.instance.coconutBoostController.thisTransform.position.y - 1.3f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);

          // Freezes the game once the hand is placed. The loop's scaled waits stall while
          // timeScale is 0, and the release delegate above is what sets it back to 1.
          Time.timeScale = 0;
          while (GameManager.instance.enemiesKilled < 1)
          {
            yield return new WaitForSeconds(0.1f);
          }
          // Movement is turned off once at least one enemy is killed; pointReached turns it back
          // on.
          PlayerController.instance.movable = false;
          yield return new WaitForSeconds(0.8f);
          NewTooltip((int)tooltipTypes.getAcorn);
        }
        break;

      case (int)tooltipTypes.getAcorn:
        {
          // getAcorn sets the fade object to layer 1, as several other steps do on entry.
          PrefabManager.instance.tooltipFade.gameObject.layer = 1;
          bool gotAcorn = false;
          // The first pass only checks whether any acorn collectible is on collectLayer. With
          // none, the hand is not shown and the chain goes straight to pointReached.
          foreach (KeyValuePair<Transform, CollectController> pair in GameManager.instance.collectControllerTable)
          {
            if (pair.Value.objectType == objectTypes.acorn && pair.Value.thisTransform.gameObject.layer == collectLayer)
            {
              gotAcorn = true;
              break;
            }
          }

          if (gotAcorn)
          {
            // The second pass places the hand. Each acorn's world position is turned into a screen
            // point by the level camera and back into world space by touchCamera, so the hand
            // lands over the acorn in touchCamera's space. If several acorns match, the last one
            // enumerated decides the position.
            foreach (KeyValuePair<Transform, CollectController> pair in GameManager.instance.collectControllerTable)
            {
              if (pair.Value.objectType == objectTypes.acorn && pair.Value.gameObject.layer == collectLayer)
              {
                Vector3 pos = CameraController.instance.thisCamera.WorldToScreenPoint(pair.Key.transform.position);
                pos = touchCamera.ScreenToWorldPoint(pos);
                PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(pos.x + 1.6f, pos.y - 1.2f);
              }
            }
            PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(1f, 1f, 1f);
            GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);

            // newTouch is cleared here, but the wait below ends on acornLevelCollected reaching 1,
            // not on a touch.
            newTouch = false;

            while (GameManager.instance.acornLevelCollected < 1)
            {
              yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(0.5f);

          }

          NewTooltip((int)tooltipTypes.pointReached);
        }
        break;

      case (int)tooltipTypes.pointReached:
        {
          // Ends on a touch or after 60 steps. The player then regains movement with attack range
          // 8 (up from the 5 set in keepTruckIntact), and the tooltip is hidden.
          PrefabManager.instance.tooltipFade.gameObject.layer = 1;
          newTouch = false;
          while (newTouch == false && time < 60)
          {
            yield return new WaitForSeconds(0.1f);
            time++;
          }
          PlayerController.instance.movable = true;
          PlayerController.instance.attackRange = 8.0f;
          HideTooltip();

        }
        break;

      case (int)tooltipTypes.selectAndPlaceUnits:
        {
          // The step runs only if an ape entry exists in selectedUnitButtonTable; otherwise the
          // tooltip is hidden at once and the chain stops.
          if (selectedUnitButtonTable.ContainsKey((int)objectTypes.ape))
          {
            // The food and ape buttons go to layer 26 and the objective to layer 1 while the
            // player is held still. The ape button is later raised to 25 as the active target.
            foodButton.gameObject.layer = 26;
            selectedUnitButtonTable[(int)objectTypes.ape].gameObject.layer = 26;
            if (tooltipObjective != null)
            {
              tooltipObjective.gameObject.layer = 1;
            }

            PlayerController.instance.movable = false;

            // The ape button is pulled 2 units toward the camera. The matching +2 after the
            // release restores its depth, so the two changes must stay paired.
            selectedUnitButtonTable[(int)objectTypes.ape].transform.position = new Vector3(selectedUnitButtonTable[(int)objectTypes.ape].transform.position.x, selectedUnitButtonTable[(int)objectTypes.ape].transform.position.y, selectedUnitButtonTable[(int)objectTypes.ape].transform.position.z - 2f);
            yield return new WaitForSeconds(0.5f);
            // The food button's effect coroutine is stopped by name and its animation disabled
            // during the ape step; useFood re-enables both.
            foodButton.StopCoroutine("FoodButtonEffect");
            foodButton.thisMesh.transform.parent.GetComponent<Animation>().enabled = false;

            // Waits for the game to reach running, then one more second, before the hand appears.
            while (GameManager.instance.gameState != gameStates.running)
            {
              yield return new WaitForSeconds(0.1f);
            }
            yield return new WaitForSeconds(1f);
            PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tap");
            PlayAnimation(PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>()["tap"]);
            StartCoroutine("Animate");
            PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(-4.75f - cameraHOffset, -5.16f - cameraVOffset);
            GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);

            // Same freeze pattern as keepTruckIntact. The one-shot release delegate restores
            // timeScale and the saved procedure, and the 0.01-second scaled wait after the freeze
            // ends only once that has happened.
            Procedure apeButtonProcedure = selectedUnitButtonTable[(int)objectTypes.ape].onReleaseProcedure;
            selectedUnitButtonTable[(int)objectTypes.ape].onReleaseProcedure += delegate
            {
              Time.timeScale = 1;
              selectedUnitButtonTable[(int)objectTypes.ape].onReleaseProcedure = apeButtonProcedure;
            };

            selectedUnitButtonTable[(int)objectTypes.ape].gameObject.layer = 25;
            // The hand's Animation component is stopped just before freezing, while Animate,
            // started by name above, keeps running.
            PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Stop();
            Time.timeScale = 0;
            yield return new WaitForSeconds(0.01f);

            // After the release, the window and hand go to layer 1 and the ape button gets its
            // depth back before the 0.8-second pause and the hand-off to useFood.
            GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 1);
            GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 1);

            selectedUnitButtonTable[(int)objectTypes.ape].transform.position = new Vector3(selectedUnitButtonTable[(int)objectTypes.ape].transform.position.x, selectedUnitButtonTable[(int)objectTypes.ape].transform.position.y, selectedUnitButtonTable[(int)objectTypes.ape].transform.position.z + 2f);
            yield return new WaitForSeconds(0.8f);
            NewTooltip((int)tooltipTypes.useFood);
          }
          else
          {
            HideTooltip();
          }
        }
        break;


      case (int)tooltipTypes.useFood:
        {
          // Restores what selectAndPlaceUnits turned off on the food button: its animation
          // component and the FoodButtonEffect coroutine. It also plays the effect animation and
          // pulls the button 2 units forward.
          foodButton.thisMesh.transform.parent.GetComponent<Animation>().enabled = true;
          foodButton.StartCoroutine("FoodButtonEffect");
          PlayAnimation(foodButton.thisMesh.transform.parent.GetComponent<Animation>()["effect"]);
          foodButton.transform.position = new Vector3(foodButton.transform.position.x, foodButton.transform.position.y, foodButton.transform.position.z - 2f);
          PlayAnimation(PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>()["tap"]);
          StartCoroutine("Animate");
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(2.87f - cameraHOffset, -5.28f - cameraVOffset);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);

          // Same one-shot pattern on the food button. Releasing it unfreezes the game and restores
          // the original onReleaseProcedure.
          Procedure foodButtonProcedure = foodButton.onReleaseProcedure;
          foodButton.onReleaseProcedure += delegate
          {
            Time.timeScale = 1;
            foodButton.onReleaseProcedure = foodButtonProcedure;
          };

          foodButton.gameObject.layer = 25;
          Time.timeScale = 0;
          // Scaled wait that stalls at timeScale 0; once the food button is released, the hand and
          // window go to layer 1, both animations stop, and the button's depth is restored.
          yield return new WaitForSeconds(0.01f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 1);
          GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 1);
          StopAnimation(PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>()["tap"]);
          StopAnimation(foodButton.thisMesh.transform.parent.GetComponent<Animation>()["effect"]);
          // StopCoroutine with a string stops only coroutines started with the same string, so
          // this ends the Animate started by name earlier in this case.
          StopCoroutine("Animate");
          foodButton.transform.position = new Vector3(foodButton.transform.position.x, foodButton.transform.position.y, foodButton.transform.position.z + 2f);
          yield return new WaitForSeconds(0.5f);
          NewTooltip((int)tooltipTypes.keepCoconuts);
        }
        break;

      case (int)tooltipTypes.keepCoconuts:
        {
          PrefabManager.instance.tooltipFade.gameObject.layer = 1;
          // Every movement permission is granted here, unlike keepTruckIntact, where only
          // rightward movement was allowed.
          PlayerController.instance.movable = true;
          playerRightAllowed = true;
          playerLeftAllowed = true;
          playerStopAllowed = true;
          playerDirectionAllowed = true;
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(5.14f - cameraHOffset, 1.87f);

          // newTouch is cleared before the 1.5-second wait, so a touch during that wait already
          // satisfies the loop that follows.
          newTouch = false;
          yield return new WaitForSeconds(1.5f);
          // Polls every 0.01 seconds of scaled time for a touch before the window is dropped to
          // layer 1 and the objective raised to 25.
          while (newTouch == false)
          {
            yield return new WaitForSeconds(0.01f);
          }

          GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 1);

          if (tooltipObjective != null)
          {
            tooltipObjective.gameObject.layer = 25;
          }

          // Same exit conditions as the keepTruckIntact loop: the boost button becomes active, or
          // the player reaches the last tree's x.
          while (PlayerController.instance.coconutBoostController.buttonActive == false && PlayerController.instance.thisRigidbody.position.x < GameManager.instance.levelTreeList[GameManager.instance.levelTreeList.Count - 1].position.x)
          {

            // Re-prompt without freezing. After more than 60 steps with xSpeed not 1 and the
            // player over 0.3 short of the last tree, the hand plays tapOnce. The prompt holds for
            // 2 seconds and then until a touch, and time restarts from 0.
            if (time > 60 && PlayerController.instance.xSpeed != 1 && PlayerController.instance.thisRigidbody.position.x < GameManager.instance.levelTreeList[GameManager.instance.levelTreeList.Count - 1].position.x - 0.3f)
            {
              GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);
              PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tapOnce");
              time = 0;

              newTouch = false;
              yield return new WaitForSeconds(2);
              while (newTouch == false)
              {
                yield return new WaitForSeconds(0.01f);
              }

              GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 1);
            }

            yield return new WaitForSeconds(0.1f);
            time++;
          }

          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 1);

          // Waits until the number of kills reaches enemiesAmount or the game state stops being
          // running.
          while (GameManager.instance.gameState == gameStates.running && GameManager.instance.enemiesKilled < GameManager.instance.enemiesAmount)
          {
            yield return new WaitForSeconds(0.1f);
          }
          yield return new WaitForSeconds(1f);

          // Re-checked after the one-second pause, so the truck starts only if the game is still
          // running.
          if (GameManager.instance.gameState == gameStates.running)
          {
            // BigTruckMove runs as a coroutine started on bigTruck, so it belongs to that object
            // rather than to this GuiManager.
            GameManager.instance.bigTruck.StartCoroutine(GameManager.instance.bigTruck.enemyController.BigTruckMove());
          }
          HideTooltip();
        }
        break;

      case (int)tooltipTypes.continuePhase:
        {
          // newTouch is cleared after the half-second wait, so touches made during it do not
          // count.
          yield return new WaitForSeconds(0.5f);

          newTouch = false;
          // yield return null waits one frame regardless of timeScale, so this loop keeps checking
          // for touches while the game is frozen; a WaitForSeconds here could not finish until
          // timeScale was raised again. Time is restored to 1 after the touch.
          Time.timeScale = 0;
          while (newTouch == false)
          {
            yield return null;
          }
          Time.timeScale = 1;
          HideTooltip();
        }
        break;
      //#################### mapNewTooltips ##############
      case (int)tooltipTypes.mapShop:
        {
          // mapShop only arranges the hand (mirrored, tapping), the window and the head at y =
          // 2.84, then ends at once with its status set. The tooltip stays up.
          PrefabManager.instance.tooltipFade.gameObject.layer = 1;
          PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tap");
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(2.62f, -2.73f);
          PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(-1f, 1f, 1f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);

          PrefabManager.instance.tooltipWindow.localPosition = new Vector3(0f, 2.84f, PrefabManager.instance.tooltipWindow.localPosition.z);
          PrefabManager.instance.tooltipHead.localPosition = new Vector3(PrefabManager.instance.tooltipHead.localPosition.x, 2.84f, PrefabManager.instance.tooltipHead.localPosition.z);
          GameManager.SetLayer(PrefabManager.instance.tooltipHead, 25);
        }
        break;

      case (int)tooltipTypes.mapHand:
        {
          // Right movement is disabled and the stop procedure is called before the delegates below
          // are attached, so this call does not trigger the mapSelect hand-off.
          playerRightAllowed = false;
          PlayerController.instance.moveStopProcedure();

          if (PrefabManager.instance.tooltipHandGesture != null)
          {
            // A running Animate and swipeRight are stopped before swipeLeft starts, and the hand
            // goes to layer 26.
            StopCoroutine("Animate");
            StopAnimation(PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>()["swipeRight"]);
            PlayAnimation(PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>()["swipeLeft"]);
            StartCoroutine("Animate");
            GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 26);
          }

          // One-shot delegate on moving left. It unfreezes the game, sets attack range 8, disables
          // left movement, hides the tooltip, stops the swipe animation, and resets
          // moveLeftProcedure to a new Procedure for MoveLeft rather than to a saved value.
          PlayerController.instance.moveLeftProcedure += delegate
          {
            Time.timeScale = 1;
            PlayerController.instance.attackRange = 8.0f;
            playerLeftAllowed = false;
            HideTooltip();

            StopCoroutine("Animate");
            StopAnimation(PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>()["swipeLeft"]);

            PlayerController.instance.moveLeftProcedure = new Procedure(PlayerController.instance.MoveLeft);
          };

          // One-shot delegate on the next stop. It opens mapSelect and resets moveStopProcedure to
          // a new Procedure for MoveStop.
          PlayerController.instance.moveStopProcedure += delegate
            {
              NewTooltip((int)tooltipTypes.mapSelect);
              PlayerController.instance.moveStopProcedure = new Procedure(PlayerController.instance.MoveStop);
            };

          // Left movement is allowed only after both delegates are attached. The game is then
          // frozen, and the case returns without waiting, so the coroutine ends while timeScale is
          // 0.
          playerLeftAllowed = true;

          Time.timeScale = 0;
        }
        break;

      case (int)tooltipTypes.mapSelect:
        {
          yield return new WaitForSeconds(0.5f);
          // CustomUnpause(6) is started before the freeze. The 0.1-second scaled wait after it
          // cannot finish until timeScale is raised above 0 again, and the tooltip is hidden then.
          StartCoroutine(CustomUnpause(6f));
          Time.timeScale = 0;
          yield return new WaitForSeconds(0.1f);

          HideTooltip();

        }
        break;

      case (int)tooltipTypes.mapUpgradeAcorn:
        {
          // mapUpgradeAcorn sets the text to left alignment; mapUpgradeGoals, mapSAnimals and
          // mapAchievements do the same.
          PrefabManager.instance.tooltipText.alignment = TextAlignment.Left;

          // Waits until the upgrade button's parent has a local y of at least -5; every wait of
          // this form in the method uses the same -5 threshold.
          while (PrefabManager.instance.mapUpgradeButton.transform.parent.localPosition.y < -5)
          {
            yield return new WaitForSeconds(0.1f);
          }

          yield return new WaitForSeconds(0.3f);
          AudioManager.instance.PlayCollection(audioTypes.harp);
          PrefabManager.instance.mapLeafAmount.transform.parent.GetComponent<Animation>().Play("FieldPopup");
          yield return new WaitForSeconds(0.1f);
          // Tops the leaves up toward 18 by adding the gap to leafAmountAchieved. For example,
          // leafAmount 11 adds 7. The Clamp caps the gap at 18, which only matters if leafAmount
          // were negative.
          if (DataManager.leafAmount < 18)
          {
            DataManager.leafAmountAchieved += Mathf.Clamp(18 - DataManager.leafAmount, 0, 18);
          }
          DataManager.instance.UpdateLeafAmount();

          yield return new WaitForSeconds(0.5f);
          PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(-1f, 1f, 1f);
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(PrefabManager.instance.mapUpgradeButton.transform.position.x - 2.17f, PrefabManager.instance.mapUpgradeButton.transform.position.y - 1.2f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);
          PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tap");

          // Exact float comparison: the loop ends only when upgradeWindow's world y is exactly 0.
          // The hand then flips to face the other way and moves next to upgradeButtonController.
          while (PrefabManager.instance.upgradeWindow.position.y != 0)
          {
            yield return new WaitForSeconds(0.1f);
          }

          PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(1f, 1f, 1f);
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(PrefabManager.instance.upgradeButtonController.transform.position.x + 2.3f, PrefabManager.instance.upgradeButtonController.transform.position.y - 1.7f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);
        }
        break;

      case (int)tooltipTypes.mapUpgradeGoals:
        {
          PrefabManager.instance.tooltipText.alignment = TextAlignment.Left;

          // The window and head drop to layer 1 for as long as upgradeWindow sits at y = 0, and
          // return to 25 once it leaves.
          GameManager.SetLayer(PrefabManager.instance.tooltipHead, 1);
          GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 1);

          while (PrefabManager.instance.upgradeWindow.position.y == 0)
          {
            yield return new WaitForSeconds(0.1f);
          }

          GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 25);
          GameManager.SetLayer(PrefabManager.instance.tooltipHead, 25);

          while (PrefabManager.instance.mapShopButton.transform.parent.localPosition.y < -5)
          {
            yield return new WaitForSeconds(0.1f);
          }

          yield return new WaitForSeconds(0.3f);

          AudioManager.instance.PlayCollection(audioTypes.harp);
          PrefabManager.instance.mapAcornAmount.transform.parent.GetComponent<Animation>().Play("FieldPopup");
          yield return new WaitForSeconds(0.1f);
          // Tops the acorns up to 50 through acornAC. For example, acornAmount 32 adds 18, and an
          // amount of 50 or more adds nothing. UpdateAcornAmount(true) runs in both cases.
          if (DataManager.acornAmount < 50)
          {
            DataManager.acornAC += 50 - DataManager.acornAmount;
          }
          DataManager.instance.UpdateAcornAmount(true);

          yield return new WaitForSeconds(0.5f);
          PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(1f, 1f, 1f);
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(PrefabManager.instance.mapShopButton.transform.position.x + 1.9f, PrefabManager.instance.mapShopButton.transform.position.y - 1.2f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);
          PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tap");

          // Waits for sWindow to reach y = 0 exactly before adjusting the items inside it.
          while (PrefabManager.instance.sWindow.position.y != 0)
          {
            yield return new WaitForSeconds(0.1f);
          }

          // Every item in sItemList under sWindow except the playerCap item is deactivated and
          // faded, so the cap is the only item in sWindow this loop leaves untouched.
          foreach (ButtonController button in sItemList)
          {
            if (button.transform.IsChildOf(PrefabManager.instance.sWindow) && button.objectType != objectTypes.playerCap)
            {
              button.DeActivateButton();
              button.sItemFade(true);
            }
          }

          ButtonController animalTab = null;
          // Picks the tab whose sCat is Scat.u; if several match, the last one enumerated is used.
          foreach (ButtonController button in PrefabManager.instance.sTabsControllers)
          {
            if (button.sCat == Scat.u)
            {
              animalTab = button;
            }
          }

          // The tab is pulled 2 units forward and the hand placed beside it only if such a tab
          // exists; the hand moves to layer 28 in either case.
          if (animalTab != null)
          {
            animalTab.transform.localPosition = new Vector3(animalTab.transform.localPosition.x, animalTab.transform.localPosition.y, animalTab.transform.localPosition.z - 2f);
            PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(animalTab.transform.position.x + 2.5f, animalTab.transform.position.y - 1.4f);
          }
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 28);
        }
        break;

      case (int)tooltipTypes.mapSAnimals:
        {

          PrefabManager.instance.tooltipHandGesture.localScale = new Vector3(1f, 1f, 1f);
          PrefabManager.instance.tooltipText.alignment = TextAlignment.Left;
          GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 1);
          GameManager.SetLayer(PrefabManager.instance.tooltipHead, 1);

          // Waits while either sWindow or upgradeWindow sits at y = 0, and raises the window and
          // head again only once neither does.
          while (PrefabManager.instance.sWindow.position.y == 0 || PrefabManager.instance.upgradeWindow.position.y == 0)
          {
            yield return new WaitForSeconds(0.1f);
          }

          GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 25);
          GameManager.SetLayer(PrefabManager.instance.tooltipHead, 25);

          while (PrefabManager.instance.buyUnlockMapButton.transform.parent.localPosition.y < -5)
          {
            yield return new WaitForSeconds(0.1f);
          }

          yield return new WaitForSeconds(0.3f);

          AudioManager.instance.PlayCollection(audioTypes.harp);
          PrefabManager.instance.mapAcornAmount.transform.parent.GetComponent<Animation>().Play("FieldPopup");
          yield return new WaitForSeconds(0.1f);
          // Same top-up as mapUpgradeGoals but toward 90. For example, acornAmount 70 adds 20.
          if (DataManager.acornAmount < 90)
          {
            DataManager.acornAC += 90 - DataManager.acornAmount;
          }
          DataManager.instance.UpdateAcornAmount(true);

          yield return new WaitForSeconds(0.5f);
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(PrefabManager.instance.buyUnlockMapButton.transform.position.x + 1.7f, PrefabManager.instance.buyUnlockMapButton.transform.position.y - 1.3f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);
          PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tap");

        }
        break;

      case (int)tooltipTypes.mapContinents:
        {
          // The window's whole parent goes to layer 1 and the fade to 25, so this step shows the
          // two labels over the fade instead of the usual window.
          GameManager.SetLayer(PrefabManager.instance.tooltipWindow.parent, 1);
          PrefabManager.instance.tooltipFade.gameObject.layer = 25;

          // Both labels must exist; without them, the step skips straight to clearing the fade and
          // moving on.
          if (PrefabManager.instance.toolTipAnimal != null && PrefabManager.instance.toolTipItem != null)
          {
            // For English, the labels keep whatever text they already hold; other languages get
            // the TextManager entry followed by "!".
            if (DataManager.language != languages.en)
            {
              PrefabManager.instance.toolTipAnimal.text = TextManager.GetText("animals") + "!";
            }
            PrefabManager.instance.toolTipAnimal.GetComponent<Renderer>().material.color = colorUnitLight;
            GameManager.SetLayer(PrefabManager.instance.toolTipAnimal.transform.parent.parent, 25);

            if (DataManager.language != languages.en)
            {
              PrefabManager.instance.toolTipItem.text = TextManager.GetText("items") + "!";
            }
            PrefabManager.instance.toolTipItem.GetComponent<Renderer>().material.color = colorActionLight;
            GameManager.SetLayer(PrefabManager.instance.toolTipItem.transform.parent.parent, 25);

            if (continentUnlockButtons != null)
            {
              // The continent buttons are pulled 12 units forward for the wait, then set to z = 0,
              // not moved back by 12, so they end at 0 whatever depth they started at.
              continentUnlockButtons.localPosition = new Vector3(continentUnlockButtons.localPosition.x, continentUnlockButtons.localPosition.y, continentUnlockButtons.localPosition.z - 12f);
            }

            newTouch = false;
            // Ends on a touch or after 40 steps, about 4 seconds of scaled time.
            while (newTouch == false && time < 40)
            {
              yield return new WaitForSeconds(0.1f);
              time++;
            }

            if (continentUnlockButtons != null)
            {
              continentUnlockButtons.localPosition = new Vector3(continentUnlockButtons.localPosition.x, continentUnlockButtons.localPosition.y, 0f);
            }

            GameManager.SetLayer(PrefabManager.instance.toolTipAnimal.transform.parent.parent, 1);
            GameManager.SetLayer(PrefabManager.instance.toolTipItem.transform.parent.parent, 1);
          }

          PrefabManager.instance.tooltipFade.gameObject.layer = 1;

          HideTooltip();

          // After hiding, control goes to MapTutorialTooltip(4) instead of NewTooltip.
          MapTutorialTooltip(4);
        }
        break;

      case (int)tooltipTypes.mapAchievements:
        {
          PrefabManager.instance.tooltipText.alignment = TextAlignment.Left;

          while (PrefabManager.instance.mapAchievementButton.transform.parent.localPosition.y < -5)
          {
            yield return new WaitForSeconds(0.1f);
          }

          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(PrefabManager.instance.mapAchievementButton.transform.position.x + 1.3f, PrefabManager.instance.mapAchievementButton.transform.position.y - 1.3f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);
          PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tap");

          // Waits for the achievement window to reach y = 0 exactly.
          while (AchieveManager.instance.window.position.y != 0)
          {
            yield return new WaitForSeconds(0.1f);
          }

          // Every tab, and tabOnline if present, is darkened with guiMaterialDarkMedium and moved
          // to layer 27 for the step; the same tabs are given guiMaterial and layer 25 once the
          // window leaves y = 0.
          foreach (ButtonController button in AchieveManager.instance.tabControllers)
          {
            button.thisMeshRenderer.sharedMaterial = PrefabManager.instance.guiMaterialDarkMedium;
            button.gameObject.layer = 27;
          }

          if (AchieveManager.instance.tabOnline != null)
          {
            AchieveManager.instance.tabOnline.thisMeshRenderer.sharedMaterial = PrefabManager.instance.guiMaterialDarkMedium;
            AchieveManager.instance.tabOnline.gameObject.layer = 27;
          }

          ButtonController aTutorialButton = null;
          // Finds the aItem button whose aType is tShield; the last match enumerated is kept.
          foreach (KeyValuePair<Transform, ButtonController> button in buttonList)
          {
            if (button.Value.buttonType == buttonTypes.aItem && button.Value.aType == (int)achievementTypes.tShield)
            {
              aTutorialButton = button.Value;
            }
          }

          yield return new WaitForSeconds(0.1f);
          // A matching tShield button must exist in buttonList by now, because its thisMesh4
          // position is read directly to place the hand on layer 28.
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(aTutorialButton.thisMesh4.transform.position.x + 1.8f, aTutorialButton.thisMesh4.transform.position.y - 1.6f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 28);

          while (AchieveManager.instance.window.position.y == 0)
          {
            yield return new WaitForSeconds(0.1f);
          }

          foreach (ButtonController button in AchieveManager.instance.tabControllers)
          {
            button.thisMeshRenderer.sharedMaterial = PrefabManager.instance.guiMaterial;
            button.gameObject.layer = 25;
          }

          if (AchieveManager.instance.tabOnline != null)
          {
            AchieveManager.instance.tabOnline.thisMeshRenderer.sharedMaterial = PrefabManager.instance.guiMaterial;
            AchieveManager.instance.tabOnline.gameObject.layer = 25;
          }

          // After the window closes, every aItem button re-runs aStatusCheck.
          foreach (KeyValuePair<Transform, ButtonController> button in buttonList)
          {
            if (button.Value.buttonType == buttonTypes.aItem)
            {
              button.Value.aStatusCheck();
            }
          }

          PrefabManager.instance.tooltipFade.gameObject.layer = 1;

          HideTooltip();
        }
        break;

      //#################### NewTooltips ##############
      case (int)tooltipTypes.inventory:
        // The arrow is set to rotation 0 at a fixed local position on layer 0, shown for 4
        // seconds, and then the tooltip is hidden.
        PrefabManager.instance.tooltipArrow.localRotation = Quaternion.AngleAxis(0f, Vector3.forward);
        PrefabManager.instance.tooltipArrow.localPosition = new Vector3(0.29f, 0.96f, -0.55f);
        GameManager.SetLayer(PrefabManager.instance.tooltipArrow, 0);

        yield return new WaitForSeconds(4);
        HideTooltip();
        break;
      case (int)tooltipTypes.mapEndButton:
        // The text's parent moves 4.44 down and to 0.2 in front of the fade screen's z.
        // nextTooltip is then set to this same step, and the window is raised after half a second.
        PrefabManager.instance.tooltipText.gameObject.transform.parent.position = new Vector3(0f, PrefabManager.instance.tooltipText.gameObject.transform.parent.position.y - 4.44f, PrefabManager.instance.fadeScreen.gameObject.transform.position.z - 0.2f);

        yield return new WaitForSeconds(0.5f);
        PrefabManager.instance.tooltipButtonController.nextTooltip = (int)tooltipTypes.mapEndButton;
        GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 25);


        yield return new WaitForSeconds(4);
        HideTooltip();
        break;

      case (int)tooltipTypes.unitInventory:
        yield return new WaitForSeconds(0.5f);

        // The follow-up is recorded in nextTooltip and also started directly after 4 seconds.
        PrefabManager.instance.tooltipButtonController.nextTooltip = (int)tooltipTypes.unitSelectSlots;
        GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 25);

        yield return new WaitForSeconds(4);
        NewTooltip((int)tooltipTypes.unitSelectSlots, false);
        break;

      case (int)tooltipTypes.selectFirstUnits:
        {

          // The first active unitSelect button enumerated becomes the target. Any further active
          // ones move to layer 30 and set gotMoreNewUnits, and every deselect and buySlot button
          // also goes to 30. Example: three active unitSelect buttons give one target, two buttons
          // on layer 30, and gotMoreNewUnits true.
          ButtonController selectButton = null;
          bool gotMoreNewUnits = false;
          foreach (KeyValuePair<Transform, ButtonController> button in buttonList)
          {
            if (button.Value.buttonType == buttonTypes.unitSelect && button.Value.buttonActive == true)
            {
              if (selectButton == null)
              {
                selectButton = button.Value;
              }
              else
              {
                button.Value.gameObject.layer = 30;
                gotMoreNewUnits = true;
              }
            }
            if (button.Value.buttonType == buttonTypes.unitDeSelect || button.Value.buttonType == buttonTypes.buySlot)
            {
              button.Value.gameObject.layer = 30;
            }
          }
          // With no active unitSelect button, the layers changed above are not restored here and
          // the tooltip is simply hidden.
          if (selectButton != null)
          {
            selectContinueButton.gameObject.layer = 30;
            selectBackButton.gameObject.layer = 30;

            // The window's parent, mesh scale and local position are set before the target button
            // is pulled 1 unit forward and the hand shown after 0.4 seconds.
            PrefabManager.instance.tooltipWindow.parent.transform.position = new Vector3(0, 0, -3f);
            PrefabManager.instance.tooltipWindowMesh.localScale = new Vector3(0.7f, 0.8f, 1f);
            PrefabManager.instance.tooltipWindow.localPosition = new Vector2(3.5f - cameraHOffset, 2.6f);

            selectButton.transform.localPosition = new Vector3(selectButton.transform.localPosition.x, selectButton.transform.localPosition.y, selectButton.transform.localPosition.z - 1f);
            yield return new WaitForSeconds(0.4f);
            PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(selectButton.transform.position.x + 2f, selectButton.transform.position.y - 1.2f);
            GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);
            PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tap");


            // The target counts as handled once its buttonActive turns false; it then gets its
            // depth back.
            while (selectButton.buttonActive == true)
            {
              yield return new WaitForSeconds(0.1f);
            }

            selectButton.transform.localPosition = new Vector3(selectButton.transform.localPosition.x, selectButton.transform.localPosition.y, selectButton.transform.localPosition.z + 1f);

            selectContinueButton.gameObject.layer = 25;
            // The extra continue-button prompt (pull 3 forward, wait for a touch, push back) runs
            // only when no other new units were found.
            if (gotMoreNewUnits == false)
            {
              selectContinueButton.localPosition = new Vector3(selectContinueButton.localPosition.x, selectContinueButton.localPosition.y, selectContinueButton.localPosition.z - 3f);
              PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(selectContinueButton.position.x + 1f, selectContinueButton.position.y - 1f);
              newTouch = false;
              while (newTouch == false)
              {
                yield return new WaitForSeconds(0.1f);
              }
              selectContinueButton.localPosition = new Vector3(selectContinueButton.localPosition.x, selectContinueButton.localPosition.y, selectContinueButton.localPosition.z + 3f);
            }

            // Every unitSelect, unitDeSelect and buySlot button is put back on layer 25, including
            // ones that were never moved to 30.
            foreach (KeyValuePair<Transform, ButtonController> button in buttonList)
            {
              if (button.Value.buttonType == buttonTypes.unitSelect || button.Value.buttonType == buttonTypes.unitDeSelect || button.Value.buttonType == buttonTypes.buySlot)
              {
                button.Value.gameObject.layer = 25;
              }
            }
            selectBackButton.gameObject.layer = 25;

          }
          HideTooltip();
        }
        break;

      // Mirrors selectFirstUnits for actionSelect buttons, with the same first-match target,
      // layer-30 parking and continue prompt.
      case (int)tooltipTypes.actionInventory:
        ButtonController actionSelectButton = null;
        bool gotMoreNewActions = false;
        foreach (KeyValuePair<Transform, ButtonController> button in buttonList)
        {
          if (button.Value.buttonType == buttonTypes.actionSelect && button.Value.buttonActive == true)
          {
            if (actionSelectButton == null)
            {
              actionSelectButton = button.Value;
            }
            else
            {
              button.Value.gameObject.layer = 30;
              gotMoreNewActions = true;
            }
          }
          if (button.Value.buttonType == buttonTypes.actionDeSelect || button.Value.buttonType == buttonTypes.buySlot)
          {
            button.Value.gameObject.layer = 30;
          }
        }
        if (actionSelectButton != null)
        {
          selectContinueButton.gameObject.layer = 30;
          selectBackButton.gameObject.layer = 30;

          PrefabManager.instance.tooltipWindow.parent.transform.position = new Vector3(0, 0, -3f);
          PrefabManager.instance.tooltipWindowMesh.localScale = new Vector3(0.7f, 0.8f, 1f);
          PrefabManager.instance.tooltipWindow.localPosition = new Vector2(3.5f - cameraHOffset, 2.6f);

          actionSelectButton.transform.localPosition = new Vector3(actionSelectButton.transform.localPosition.x, actionSelectButton.transform.localPosition.y, actionSelectButton.transform.localPosition.z - 1f);

          yield return new WaitForSeconds(0.4f);
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(actionSelectButton.transform.position.x + 2f, actionSelectButton.transform.position.y - 1.2f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);
          PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tap");

          while (actionSelectButton.buttonActive == true)
          {
            yield return new WaitForSeconds(0.1f);
          }

          actionSelectButton.transform.localPosition = new Vector3(actionSelectButton.transform.localPosition.x, actionSelectButton.transform.localPosition.y, actionSelectButton.transform.localPosition.z + 1f);

          selectContinueButton.gameObject.layer = 25;
          if (gotMoreNewActions == false)
          {
            selectContinueButton.localPosition = new Vector3(selectContinueButton.localPosition.x, selectContinueButton.localPosition.y, selectContinueButton.localPosition.z - 3f);
            PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(selectContinueButton.position.x + 1f, selectContinueButton.position.y - 1f);
            newTouch = false;
            while (newTouch == false)
            {
              yield return new WaitForSeconds(0.1f);
            }
            selectContinueButton.localPosition = new Vector3(selectContinueButton.localPosition.x, selectContinueButton.localPosition.y, selectContinueButton.localPosition.z + 3f);
          }

          foreach (KeyValuePair<Transform, ButtonController> button in buttonList)
          {
            if (button.Value.buttonType == buttonTypes.actionSelect || button.Value.buttonType == buttonTypes.actionDeSelect || button.Value.buttonType == buttonTypes.buySlot)
            {
              button.Value.gameObject.layer = 25;
            }
          }
          selectBackButton.gameObject.layer = 25;

        }
        // The tooltip is hidden before the one-second wait, so the status is set a second after it
        // disappears.
        HideTooltip();

        yield return new WaitForSeconds(1f);
        break;
      case (int)tooltipTypes.unitSelectSlots:
        yield return new WaitForSeconds(0.5f);
        PrefabManager.instance.tooltipButtonController.nextTooltip = (int)tooltipTypes.powerupsInventory;
        GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 25);

        yield return new WaitForSeconds(4);
        NewTooltip((int)tooltipTypes.powerupsInventory, false);
        break;

      case (int)tooltipTypes.powerupsInventory:
        yield return new WaitForSeconds(0.5f);
        // nextTooltip is set to 100, a value outside the named steps used in this method.
        PrefabManager.instance.tooltipButtonController.nextTooltip = 100;
        GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 25);

        yield return new WaitForSeconds(3f);

        // After 3 seconds, the window moves to layer 26 rather than being hidden.
        GameManager.SetLayer(PrefabManager.instance.tooltipWindow, 26);

        // A start-here marker is instantiated at a fixed offset from the map and parented to it,
        // so it moves with the map; this step never removes it.
        Transform startHereMarker = (Transform)Instantiate(PrefabManager.instance.tooltipStartHere, new Vector3(PrefabManager.instance.map.position.x - 9.64f, PrefabManager.instance.map.position.y - 3.31f, PrefabManager.instance.map.position.z - 0.2f), Quaternion.identity);
        startHereMarker.parent = PrefabManager.instance.map;
        break;

      case (int)tooltipTypes.mapBtn:
        yield return new WaitForSeconds(5f);
        HideTooltip();
        break;

      case (int)tooltipTypes.powerupsResultSetPos:
        // Only repositions the window's parent to y = -3 minus cameraVOffset, keeping its z, and
        // ends at once.
        PrefabManager.instance.tooltipWindow.parent.position = new Vector3(0f, -3f - cameraVOffset, PrefabManager.instance.tooltipWindow.parent.position.z);
        break;

      case (int)tooltipTypes.mapStartHere:
        // Waits for the endless button's parent to reach local y of at least -5, then aims the
        // arrow at the button if the arrow exists.
        while (PrefabManager.instance.mapEndlessButton.transform.parent.localPosition.y < -5)
        {
          yield return new WaitForSeconds(0.1f);
        }

        yield return new WaitForSeconds(0.1f);

        if (PrefabManager.instance.tooltipArrow != null)
        {
          PrefabManager.instance.tooltipArrow.localRotation = Quaternion.AngleAxis(90f, Vector3.forward);
          PrefabManager.instance.tooltipArrow.position = new Vector2(PrefabManager.instance.mapEndlessButton.transform.position.x - 0.44f, PrefabManager.instance.mapEndlessButton.transform.position.y + 1.5f);
          GameManager.SetLayer(PrefabManager.instance.tooltipArrow, 26);
        }


        newTouch = false;
        // Ends on a touch or after 60 steps, then hides.
        while (newTouch == false && time < 60)
        {
          yield return new WaitForSeconds(0.1f);
          time++;
        }

        HideTooltip();
        break;

      case (int)tooltipTypes.endlessPowerups:
        newTouch = false;
        while (newTouch == false && time < 60)
        {
          yield return new WaitForSeconds(0.1f);
          time++;
        }

        HideTooltip();
        break;

      case (int)tooltipTypes.dailyButton:
        yield return new WaitForSeconds(1f);
        // After one second, the arrow, if present, is placed above the daily window button; the
        // tooltip is hidden 7 seconds later.
        if (PrefabManager.instance.tooltipArrow != null)
        {
          PrefabManager.instance.tooltipArrow.localRotation = Quaternion.AngleAxis(90f, Vector3.forward);
          PrefabManager.instance.tooltipArrow.position = new Vector2(PrefabManager.instance.dailyWindowButton.transform.position.x - 0.05f, PrefabManager.instance.dailyWindowButton.transform.position.y + 1.65f);
          GameManager.SetLayer(PrefabManager.instance.tooltipArrow, 26);
        }

        yield return new WaitForSeconds(7);
        HideTooltip();

        break;

      case (int)tooltipTypes.inLevelCamera:
        // Records whether the camera button was actually pulled forward, so its depth is restored
        // only in that case.
        bool cameraButtonMoved = false;
        if (cameraButton != null && PrefabManager.instance.tooltipArrow != null)
        {
          cameraButton.transform.localPosition = new Vector3(cameraButton.transform.localPosition.x, cameraButton.transform.localPosition.y, cameraButton.transform.localPosition.z - 2f);
          cameraButtonMoved = true;
          PrefabManager.instance.tooltipArrow.localRotation = Quaternion.AngleAxis(270f, Vector3.forward);
          PrefabManager.instance.tooltipArrow.position = new Vector2(cameraButton.transform.position.x + 0.25f, cameraButton.transform.position.y - 0.9f);
          GameManager.SetLayer(PrefabManager.instance.tooltipArrow, 25);
          PlayAnimation(PrefabManager.instance.tooltipArrowMesh.GetComponent<Animation>()["idle"]);
          StartCoroutine("Animate");

          yield return new WaitForSeconds(0.5f);
          // Same freeze pattern as mapSelect: CustomUnpause(6) is started, the game is frozen, and
          // the scaled wait below finishes only after timeScale is raised.
          StartCoroutine(CustomUnpause(6f));
          Time.timeScale = 0;
        }

        yield return new WaitForSeconds(0.1f);

        // Animate is stopped by name to match how it was started in this case.
        StopCoroutine("Animate");
        StopAnimation(PrefabManager.instance.tooltipArrowMesh.GetComponent<Animation>()["idle"]);
        if (cameraButtonMoved)
        {
          cameraButton.transform.localPosition = new Vector3(cameraButton.transform.localPosition.x, cameraButton.transform.localPosition.y, cameraButton.transform.localPosition.z + 2f);
        }
        HideTooltip();

        break;

      case (int)tooltipTypes.inLevelBurger:
        // Finds the burger sItem powerup button and deactivates every other sItem powerup button,
        // so the burger is the only one left active for this step.
        ButtonController burgerButton = null;
        foreach (KeyValuePair<Transform, ButtonController> button in buttonList)
        {
          if (button.Value.objectKind == objectKinds.powerup && button.Value.buttonType == buttonTypes.sItem)
          {
            if (button.Value.objectType == objectTypes.inventoryBurger)
            {
              burgerButton = button.Value;
            }
            else
            {
              button.Value.buttonActive = false;
            }
          }
        }
        if (burgerButton != null)
        {
          StartCoroutine(ToggleFadeScreen(false));
          PrefabManager.instance.powerupNext.buttonActive = false;
          PrefabManager.instance.tooltipWindow.parent.position = new Vector3(0f, 0f, -7.5f);
          PrefabManager.instance.tooltipWindowMesh.localScale = new Vector3(0.9f, 0.7f, 1f);
          PrefabManager.instance.tooltipWindow.localPosition = new Vector3(PrefabManager.instance.tooltipWindow.localPosition.x, 3.94f, PrefabManager.instance.tooltipWindow.localPosition.z);

          // Grants a burger for the step. An amount below 1 is set to 1; otherwise it goes up by
          // one only when buy is non-zero. Examples: 0 becomes 1; 2 with buy 1 becomes 3; 2 with
          // buy 0 stays 2.
          int index = GameManager.IndexOfInt(DataManager.inventoryList, (int)objectTypes.inventoryBurger);
          if (DataManager.inventoryData.Length > index && DataManager.inventoryData[index] != null)
          {
            if (DataManager.inventoryData[index]["amount"] < 1)
            {
              DataManager.inventoryData[index]["amount"] = 1;
            }
            else if (DataManager.inventoryData[index]["buy"] != 0)
            {
              DataManager.inventoryData[index]["amount"]++;
            }
            // The button's powerUpAmount is synced from the inventory before sItemAmountCheck runs
            // on it.
            burgerButton.powerUpAmount = DataManager.inventoryData[index]["amount"];
          }
          instance.sItemAmountCheck(burgerButton);

          burgerButton.transform.localPosition = new Vector3(burgerButton.transform.localPosition.x, burgerButton.transform.localPosition.y, burgerButton.transform.localPosition.z - 2f);
          PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(burgerButton.transform.position.x + 2.2f, burgerButton.transform.position.y + 0.6f);
          GameManager.SetLayer(PrefabManager.instance.tooltipHandGesture, 25);
          PrefabManager.instance.tooltipHandGesture.GetComponent<Animation>().Play("tap");

          // Waits until at least one power-up has been selected.
          while (GameManager.instance.selectedPowerUps.Count < 1)
          {
            yield return new WaitForSeconds(0.1f);
          }

          bool gotMorePowerups = false;
          // Looks for any other inventory entry with an amount above 0. If there is none, the hand
          // moves to powerupNext, which is pulled 3 forward, and the step waits for the game to
          // reach running.
          for (int i = 0; i < DataManager.inventoryData.Length; i++)
          {
            if (i != index && DataManager.inventoryData[i]["amount"] > 0)
            {
              gotMorePowerups = true;
              break;
            }
          }

          PrefabManager.instance.powerupNext.buttonActive = true;
          if (gotMorePowerups == false)
          {
            PrefabManager.instance.powerupNext.transform.localPosition = new Vector3(PrefabManager.instance.powerupNext.transform.localPosition.x, PrefabManager.instance.powerupNext.transform.localPosition.y, PrefabManager.instance.powerupNext.transform.localPosition.z - 3f);
            PrefabManager.instance.tooltipHandGesture.localPosition = new Vector2(PrefabManager.instance.powerupNext.transform.position.x + 2.3f, PrefabManager.instance.powerupNext.transform.position.y - 1.1f);

            while (GameManager.instance.gameState != gameStates.running)
            {
              yield return new WaitForSeconds(0.1f);
            }
          }
          // Every sItem powerup button is reactivated, including ones that were inactive before
          // this step.
          foreach (KeyValuePair<Transform, ButtonController> button in buttonList)
          {
            if (button.Value.objectKind == objectKinds.powerup && button.Value.buttonType == buttonTypes.sItem)
            {
              button.Value.buttonActive = true;
            }
          }
        }

        HideTooltip();
        break;

      // No steps for this tooltip: it ends at once, and only the status is set.
      case (int)tooltipTypes.inLevelColaBoost:

        break;

      case (int)tooltipTypes.inLevelConsumebles:
        // The step runs only if both the arrow and actionBar exist; otherwise the tooltip is
        // hidden straight away.
        if (PrefabManager.instance.tooltipArrow != null && actionBar != null)
        {
          foreach (ButtonController button in consumeButtons)
          {
            button.transform.localPosition = new Vector3(button.transform.localPosition.x, button.transform.localPosition.y, button.transform.localPosition.z - 2f);
          }
          PrefabManager.instance.tooltipArrow.localRotation = Quaternion.AngleAxis(180f, Vector3.forward);
          // The arrow sits left of actionBar by 0.75 plus 1.3 per consume button. For example, 2
          // buttons gives 0.75 + 2.6 = 3.35, with the arrow 1.3 below the bar.
          PrefabManager.instance.tooltipArrow.position = new Vector2(actionBar.position.x - (0.75f + consumeButtons.Count * 1.3f), actionBar.position.y - 1.3f);
          GameManager.SetLayer(PrefabManager.instance.tooltipArrow, 25);
          PlayAnimation(PrefabManager.instance.tooltipArrowMesh.GetComponent<Animation>()["idle"]);
          StartCoroutine("Animate");

          yield return new WaitForSeconds(0.5f);
          StartCoroutine(CustomUnpause(6f));
          // Same CustomUnpause-then-freeze pattern; the consume buttons regain their depth after
          // the scaled wait completes.
          Time.timeScale = 0;
          yield return new WaitForSeconds(0.1f);

          StopCoroutine("Animate");
          StopAnimation(PrefabManager.instance.tooltipArrowMesh.GetComponent<Animation>()["idle"]);
          foreach (ButtonController button in consumeButtons)
          {
            button.transform.localPosition = new Vector3(button.transform.localPosition.x, button.transform.localPosition.y, button.transform.localPosition.z + 2f);
          }
        }
        HideTooltip();

        break;


      case (int)tooltipTypes.inLevelTimer:
        bool levelTimerMoved = false;
        // Needs at least one non-null timer event icon, a level timer and the arrow. The arrow
        // points at the first icon's x, 1 below the timer.
        if (timerEventIcons.Count > 0 && timerEventIcons[0] != null && levelTimer != null && PrefabManager.instance.tooltipArrow != null)
        {
          levelTimer.localPosition = new Vector3(levelTimer.localPosition.x, levelTimer.localPosition.y, levelTimer.localPosition.z - 2f);
          levelTimerMoved = true;
          PrefabManager.instance.tooltipArrow.localRotation = Quaternion.AngleAxis(270f, Vector3.forward);
          PrefabManager.instance.tooltipArrow.position = new Vector2(timerEventIcons[0].position.x, levelTimer.position.y - 1f);
          GameManager.SetLayer(PrefabManager.instance.tooltipArrow, 25);
          PlayAnimation(PrefabManager.instance.tooltipArrowMesh.GetComponent<Animation>()["idle"]);
          StartCoroutine("Animate");

          yield return new WaitForSeconds(0.5f);
          StartCoroutine(CustomUnpause(6f));
          Time.timeScale = 0;
        }

        yield return new WaitForSeconds(0.1f);

        StopCoroutine("Animate");
        StopAnimation(PrefabManager.instance.tooltipArrowMesh.GetComponent<Animation>()["idle"]);
        if (levelTimerMoved)
        {
          levelTimer.localPosition = new Vector3(levelTimer.localPosition.x, levelTimer.localPosition.y, levelTimer.localPosition.z + 2f);
        }
        HideTooltip();

        break;

      default:
        // Unlisted tooltip types show for 4 seconds and are hidden.
        yield return new WaitForSeconds(4);
        HideTooltip();
        break;
    }
    // Marks tooltip n with status 2. This runs only when the coroutine reaches the end; if it is
    // stopped earlier, the status stays as it was.
    DataManager.tooltipStatus[n] = 2;
  }
}
