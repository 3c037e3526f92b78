/*
 * Runs the timed visual sequences that end a level and move the player between windows and scenes,
 * each as a coroutine that waits on timers, frames or animation clip lengths. SurvivalUnlock
 * flashes and fades two factory renderers by swapping their material slots. AnimalCheering pans to
 * a cheering group and then loads the map menu. CreateUnlockWindow fills a new window from the
 * current level's unlock data. The window toggles pick show or hide from the window's position or
 * layer, set buttonLayer to none while they run, restore it at the end, and share
 * backButtonProcedure, sLayer and dragLayer with the rest of GuiManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Handles GUi components for Dragon Bonez and General UI related tasks
public partial class GuiManager : MonoBehaviour
  {

    /* Factory Hit Effect */
    IEnumerator SurvivalUnlock()
      {

        // Get transforms
        Transform factoryBigMesh = GameManager.instance.factoryBig.Find("FactoryBigMesh").transform;
        Transform factory1Trans = factoryBigMesh.Find("Factory1");
        Transform factory2Trans = factoryBigMesh.Find("Factory2");
        Transform explosionBig = factoryBigMesh.Find("ExplotionBig");
        Transform shadow1 = factoryBigMesh.Find("Shadow1");
        Transform shadow2 = factoryBigMesh.Find("Shadow2");
        // Only these two renderers are recolored, and the helpers below write to material slots 0
        // and 1, so each factory renderer needs at least two materials.
        Renderer factory1 = factory1Trans.GetComponent<Renderer>();
        Renderer factory2 = factory2Trans.GetComponent<Renderer>();


        // Start blowing up factory animation
        factoryBigMesh.GetComponent<Animation>().Play("explotion");
        // The explosion sound trails the animation start by 0.2 s; the first flash comes 0.1 s
        // after that.
        yield return new WaitForSeconds(0.2f);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory1Trans.position, true);

        // Flash with orange mat
        yield return new WaitForSeconds(0.1f);
        // From here factory1 and factory2 take turns being highlighted, and each sound plays at
        // the highlighted one. The waits shrink from 0.35 through 0.3, 0.25, 0.2 and 0.15 down to
        // 0.1 s, so the flashing speeds up; from the animation start to the final layer change the
        // waits add up to about 3.84 s.
        factoryMaterialHighlight(factory1);
        yield return new WaitForSeconds(0.35f);
        factoryMaterialDefault(factory1);
        factoryMaterialHighlight(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory2Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.35f);
        factoryMaterialHighlight(factory1);
        factoryMaterialDefault(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory1Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.3f);
        factoryMaterialDefault(factory1);
        factoryMaterialHighlight(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory2Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.3f);
        factoryMaterialHighlight(factory1);
        factoryMaterialDefault(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory1Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.25f);
        factoryMaterialDefault(factory1);
        factoryMaterialHighlight(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory2Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.25f);
        factoryMaterialHighlight(factory1);
        factoryMaterialDefault(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory1Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.2f);
        factoryMaterialDefault(factory1);
        factoryMaterialHighlight(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory2Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.2f);
        factoryMaterialHighlight(factory1);
        factoryMaterialDefault(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory1Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.2f);
        factoryMaterialDefault(factory1);
        factoryMaterialHighlight(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory2Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.2f);
        factoryMaterialHighlight(factory1);
        factoryMaterialDefault(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory1Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.15f);
        factoryMaterialDefault(factory1);
        factoryMaterialHighlight(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory2Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.15f);
        factoryMaterialHighlight(factory1);
        factoryMaterialDefault(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory1Trans.position, true);

        // Flash again
        yield return new WaitForSeconds(0.1f);
        factoryMaterialDefault(factory1);
        factoryMaterialHighlight(factory2);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory2Trans.position, true);

        // Main upgrade flash
        yield return new WaitForSeconds(0.1f);
        // Only the big explosion object is null-checked; without it the sequence goes on with just
        // the material flash.
        if (explosionBig != null)
          {
            explosionBig.gameObject.SetActive(true);
          }
        // factory2 was highlighted at the last swap and is not reset here, so both factories show
        // the highlight for this final 0.1 s.
        factoryMaterialHighlight(factory1);
        AudioManager.instance.PlayCollection(audioTypes.explosion, factory1Trans.position, true);

        // End animation
        yield return new WaitForSeconds(0.1f);
        factoryMaterialDefault(factory1);
        factoryMaterialDefault(factory2);

        // Remove shadow
        yield return new WaitForSeconds(0.1f);
        // The array comes from factory1 and is then given to both renderers, so factory2 ends up
        // with factory1's slot layout. Editing the array does nothing until it is assigned back to
        // sharedMaterials.
        Material[] materials = factory1.sharedMaterials;
        shadow1.gameObject.layer = 1;
        shadow2.gameObject.layer = 1;

        // Fade factory
        materials[0] = PrefabManager.instance.guiMaterialFade3; // main material
        materials[1] = PrefabManager.instance.guiMaterialFade3; // GUI material
        factory1.sharedMaterials = materials;
        factory2.sharedMaterials = materials;

        yield return new WaitForSeconds(0.1f);
        materials[0] = PrefabManager.instance.guiMaterialFade2; // main material
        materials[1] = PrefabManager.instance.guiMaterialFade2; // GUI material
        factory1.sharedMaterials = materials;
        factory2.sharedMaterials = materials;

        yield return new WaitForSeconds(0.08f);
        materials[0] = PrefabManager.instance.guiMaterialFade1; // main material
        materials[1] = PrefabManager.instance.guiMaterialFade1; // GUI material
        factory1.sharedMaterials = materials;
        factory2.sharedMaterials = materials;

        yield return new WaitForSeconds(0.06f);
        // After the last 0.06 s wait both factories go to layer 1, the layer the shadows were
        // given above.
        GameManager.SetLayer(factory1Trans, 1);
        GameManager.SetLayer(factory2Trans, 1);
      }

    /// <summary>
    /// Sets slot 0 and slot 1 to the same highlight material. Replacing slots changes only this
    /// renderer's list, not the material assets.
    /// </summary>
    void factoryMaterialHighlight(Renderer factoryRenderer)
      {
        Material[] materials = factoryRenderer.sharedMaterials;
        materials[0] = PrefabManager.instance.guiMaterialHighlight; // main material
        materials[1] = PrefabManager.instance.guiMaterialHighlight; // GUI material
        factoryRenderer.sharedMaterials = materials;
      }

    /// <summary>
    /// Unlike the highlight, this restores two different materials: guiMaterial in slot 0 and
    /// guiMaterialOpaque in slot 1.
    /// </summary>
    void factoryMaterialDefault(Renderer factoryRenderer)
      {
        Material[] materials = factoryRenderer.sharedMaterials;
        materials[0] = PrefabManager.instance.guiMaterial;  // main material
        materials[1] = PrefabManager.instance.guiMaterialOpaque;  // GUI material
        factoryRenderer.sharedMaterials = materials;
      }

    /* Animal cheering at beginning of game */
    IEnumerator AnimalCheering()
      {
        // Animals Cheering
        if (GameManager.instance.preShow != null)
          {
            // If preShow or its UnitsVictory child is missing, every wait is skipped and the map
            // menu loads at once.
            Transform unitVictory = GameManager.instance.preShow.Find("UnitsVictory");
            if (unitVictory != null)
              {
                unitVictory.gameObject.SetActive(true);
                yield return new WaitForSeconds(0.1f);
                // The pan is started on CameraController, so it belongs to that object and runs
                // alongside this coroutine. It targets 18 units right of the camera's current x.
                CameraController.instance.StartCoroutine(CameraController.instance.MoveToSmooth(CameraController.instance.thisTransform.position.x + 18f));
                yield return new WaitForSeconds(0.5f);

                // Two cheers 5 s apart, then 6 s more: about 11.6 s in all between showing the
                // group and loading the map menu.
                AudioManager.instance.PlayCollection(audioTypes.animalCheer);
                yield return new WaitForSeconds(5f);

                AudioManager.instance.PlayCollection(audioTypes.animalCheer);
                yield return new WaitForSeconds(6f);

              }
          }

        // Go back to map menu
        GameManager.instance.StartCoroutine(GameManager.instance.LoadScene("MapMenu"));
      }

    /// <summary>
    /// Stores the new instance in unlockWindow; ToggleWindow checks that field and gives this
    /// window no back-button handler. Every value shown is read from DataManager.levelDataList for
    /// GameManager.level.
    /// </summary>
    void CreateUnlockWindow()
      {
        // Instantiate window
        unlockWindow = (Transform)Instantiate(PrefabManager.instance.unlockWindow, PrefabManager.instance.unlockWindow.position, Quaternion.identity);

        // Get text
        Transform unlockingTransform = unlockWindow.Find("Title");
        // Every path is relative to the new instance, so these children must exist in the
        // unlockWindow prefab.
        Transform unlockTitleTransform = unlockWindow.Find("TextTitle");
        Transform unlockTextTransform = unlockWindow.Find("Text");
        Transform detailsTitleTransform = unlockWindow.Find("Details/TextTitle");
        Transform detailsTextTransform = unlockWindow.Find("Details/Text");
        Transform specialTitleTransform = unlockWindow.Find("Details/Epic details/SpecialTitle");
        Transform specialTextTransform = unlockWindow.Find("Details/Epic details/SpecialText");
        Transform levelTextTransform = unlockWindow.Find("Details/Stats/LevelText");
        Transform hpTransform = unlockWindow.Find("Details/Stats/Hp");
        Transform dmgTransform = unlockWindow.Find("Details/Stats/Dmg");
        Transform portraitContainer = unlockWindow.Find("Details/PortraitContainer");

        TextMesh unlockingText = unlockingTransform.GetComponent<TextMesh>();
        TextMesh unlockTitleText = unlockTitleTransform.GetComponent<TextMesh>();
        TextMesh unlockText = unlockTextTransform.GetComponent<TextMesh>();
        TextMesh detailsTitle = detailsTitleTransform.GetComponent<TextMesh>();
        TextMesh detailsText = detailsTextTransform.GetComponent<TextMesh>();
        TextMesh specialTitle = specialTitleTransform.GetComponent<TextMesh>();
        TextMesh specialText = specialTextTransform.GetComponent<TextMesh>();
        TextMesh levelText = levelTextTransform.GetComponent<TextMesh>();
        TextMesh hp = hpTransform.GetComponent<TextMesh>();
        TextMesh dmg = dmgTransform.GetComponent<TextMesh>();

        // Text language
        if (DataManager.language != languages.en)
          {
            // Only non-English languages overwrite these two labels, so English keeps the text
            // stored in the prefab.
            specialTitle.text = TextManager.GetText("epic ability");
            levelText.text = TextManager.GetText("level");
            // Chinese text gets smaller sizes and tighter line spacing, and some fields are moved
            // by fixed offsets.
            if (DataManager.language == languages.cn)
              {
                // Change to number font
                Transform levelID = unlockWindow.Find("Details/Stats/Level");
                if (levelID != null)
                  {
                    TextMesh levelIdTextMesh = levelID.GetComponent<TextMesh>();
                    // The level number's font is changed only when the mesh, the number font and
                    // the material all exist; otherwise it is left as it is.
                    if (levelIdTextMesh != null && PrefabManager.instance.fontNumber != null && PrefabManager.instance.helsinkiWhite != null)
                      {
                        levelIdTextMesh.font = PrefabManager.instance.fontNumber.font;
                        levelIdTextMesh.GetComponent<Renderer>().sharedMaterial = PrefabManager.instance.helsinkiWhite;
                        // Shifts the level number 0.3 units left, keeping y and z.
                        levelIdTextMesh.transform.position = new Vector3(levelIdTextMesh.transform.position.x - 0.3f, levelIdTextMesh.transform.position.y, levelIdTextMesh.transform.position.z);
                        levelIdTextMesh.characterSize = 0.1f;
                      }
                  }

                unlockingText.characterSize = 0.18f;
                detailsTitle.characterSize = 0.13f;
                detailsText.characterSize = 0.13f;
                detailsText.lineSpacing = 0.8f;

                // Moves the details text up 0.04 units.
                detailsTextTransform.position = new Vector3(detailsTextTransform.position.x, detailsTextTransform.position.y + 0.04f, detailsTextTransform.position.z);

                specialTitle.characterSize = 0.13f;
                specialTitle.lineSpacing = 0.8f;
                // Moves the special title down 0.37 units, while the special text below is moved
                // up 0.09 units.
                specialTitleTransform.position = new Vector3(specialTitleTransform.position.x, specialTitleTransform.position.y - 0.37f, specialTitleTransform.position.z);
                specialText.characterSize = 0.13f;
                specialText.lineSpacing = 0.8f;
                specialTextTransform.position = new Vector3(specialTextTransform.position.x, specialTextTransform.position.y + 0.09f, specialTextTransform.position.z);
                levelText.characterSize = 0.135f;
                hp.characterSize = 0.12f;
                dmg.characterSize = 0.12f;
              }
          }

        // Title colors
        unlockingTransform.GetComponent<Renderer>().material.color = colorBrown;
        // Renderer.material gives this renderer its own material instance, so the color change
        // does not reach other text using the same material.
        levelTextTransform.GetComponent<Renderer>().material.color = colorMilk;

        // Instantiate unit or skill
        CreateUpgradePortrait(DataManager.levelDataList[GameManager.level]["unlockKind"], DataManager.levelDataList[GameManager.level]["unlockType"], portraitContainer, 0);

        // Resize panel on unlock screen if camera size has been adjusted
        if (cameraHOffset != 0 || cameraVOffset != 0)
          {
            // When cameraHOffset is larger, the scale comes from cameraVOffset; otherwise it comes
            // from cameraHOffset. For example H=2 and V=0 takes this branch with V=0, giving 1 +
            // (0.98 - 1) = 0.98.
            if (cameraHOffset > cameraVOffset)
              {
                // Example: cameraVOffset = 1 gives 7.5 / 8.5 ≈ 0.882, so the scale is 1 + (0.98 -
                // 0.882) ≈ 1.098 on x and y, while z stays 1.
                unlockWindow.localScale = new Vector3(1f + (0.98f - 7.5f / (7.5f + cameraVOffset)), 1f + (0.98f - 7.5f / (7.5f + cameraVOffset)), 1);
              }
            else
              {
                // Example: cameraHOffset = 1 gives 5 / 6 ≈ 0.833, so the scale is 1 + (0.98 -
                // 0.833) ≈ 1.147.
                unlockWindow.localScale = new Vector3(1f + (0.98f - 5f / (5f + cameraHOffset)), 1f + (0.98f - 5f / (5f + cameraHOffset)), 1);
              }
          }

        // The wrap width follows the panel scale. At scale 1.098 it is about 7.80; the unlock text
        // below uses 2 units less.
        float textWidth = 7.1f * unlockWindow.localScale.x;


        /* Get what to unlock */
        Dictionary<string, int> data = new Dictionary<string, int>();
        Dictionary<string, string> textData = new Dictionary<string, string>();
        // unlockType is both the enum value used for the head mesh name and the key looked up in
        // the unit or action lists.
        int unlockType = DataManager.levelDataList[GameManager.level]["unlockType"];
        // Only kinds 0 and 8 fill the data and textData dictionaries that the lines after the
        // switch read from.
        switch (DataManager.levelDataList[GameManager.level]["unlockKind"])
          {
            // unit
            case 0:


                // The same index is used for both lists, so unitDataList and unitUpgradeDataList
                // must be in unitList order.
                data = DataManager.unitDataList[GameManager.IndexOfInt(DataManager.unitList, unlockType)];
                textData = DataManager.unitUpgradeDataList[GameManager.IndexOfInt(DataManager.unitList, unlockType)];
                unlockingText.text = TextManager.GetText("new animal");

                // The head mesh name is built from the objectTypes name with its first letter
                // uppercased, as in "UIHead" + name + "Mesh", so the prefab names must match the
                // enum.
                unlockWindow.Find("HeadPortraits/UIHead" + GameManager.UppercaseFirst(((objectTypes)unlockType).ToString()) + "Mesh").gameObject.layer = 25;
                detailsTitleTransform.GetComponent<Renderer>().material.color = colorUnitLight;
                specialTitleTransform.GetComponent<Renderer>().material.color = colorEpicLight;

                // The special text is found by the unit's index in DataManager.unitOrder, a
                // different list from the unitList used above.
                WrapText(specialText, GameManager.UppercaseFirst(GalleryManager.unitSpecialText[GameManager.IndexOfInt(DataManager.unitOrder, unlockType)]["effect"]), textWidth);

                break;

            // skill
            case 8:

                // Skills use the action lists, indexed by unlockType's position in
                // DataManager.actionList.
                data = DataManager.actionDataList[GameManager.IndexOfInt(DataManager.actionList, unlockType)];
                textData = DataManager.actionUpgradeDataList[GameManager.IndexOfInt(DataManager.actionList, unlockType)];
                unlockingText.text = TextManager.GetText("new skill");
                unlockWindow.Find("HeadPortraits/UITooltipHeadMesh").gameObject.layer = 25;
                detailsTitleTransform.GetComponent<Renderer>().material.color = colorActionLight;
                // Skills have no epic ability. The whole group holding the special title and text
                // is set to layer 1 instead of being filled in.
                GameManager.SetLayer(specialTitleTransform.parent, 1);

                break;
          }

        unlockTitleText.text = textData["unlockTitle"];
        WrapText(unlockText, textData["unlockText"], textWidth - 2f);
        detailsTitle.text = "" + textData["title"];
        WrapText(detailsText, textData["text"], textWidth);
        // Stats are shown multiplied by 4; for example hp 25 shows "100". A zero stat prints as
        // "0" and is then swapped for a dash below.
        hp.text = "" + (data["hp"] * 4);
        dmg.text = "" + (data["dmg"] * 4);

        if (hp.text == "0")
          {
            hp.text = "-";
          }
        if (dmg.text == "0")
          {
            dmg.text = "-";
          }

      }

    // Fade screen out and back in
    internal IEnumerator ToggleFadeScreen(bool state = true)
      {
        // Shows the fade only when asked and when it is on layer 1; any other call hides it.
        // Callers that use the default argument therefore toggle it.
        if (state && PrefabManager.instance.fadeScreen.gameObject.layer == 1)
          {
            PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade", 0f);

            // Move to front
            PrefabManager.instance.fadeScreen.gameObject.layer = 23;

            // Fade into screen
            for (float count = 0f; count <= 10f; count += 1f)
              {
                // Eleven frames take _Fade from 0 to 0.4 in steps of 0.04. sharedMaterial changes
                // the material asset itself, so every user of it sees the change.
                PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade", count * 0.04f);
                yield return null;
              }
          }

        else
          {
            // Fade out screen
            for (int count = 10; count >= 0; count--)
              {
                // Runs the same eleven steps in reverse, from 0.4 down to 0.
                PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade", count * 0.04f);
                yield return null;
              }

            // Reset to default
            PrefabManager.instance.fadeScreen.gameObject.layer = 1;
            // _Fade is left at 0 once the screen is back on layer 1, which is also the value the
            // show branch starts from.
            PrefabManager.instance.fadeScreen.GetComponent<Renderer>().sharedMaterial.SetFloat("_Fade", 0f);
          }

      }


    // For windows using full screen loading screen
    internal IEnumerator ToggleLoadingScreen()
      {
        // Buttons stay disabled for the whole fade in either direction.
        buttonLayer = (int)guiLayer.none;
        // The direction comes from the screen's layer, so two calls in a row cover the screen and
        // then uncover it.
        if (PrefabManager.instance.loadingScreen.gameObject.layer == 1)
          {
            PrefabManager.instance.loadingScreen.sharedMaterial.SetFloat("_Fade", 0f);

            // Move to front
            PrefabManager.instance.loadingScreen.gameObject.layer = 23;

            // Fade into screen
            for (float count = 0f; count <= 20f; count += 1f)
              {
                // Twenty-one frames take _Fade from 0 to 1 in steps of 0.05.
                PrefabManager.instance.loadingScreen.sharedMaterial.SetFloat("_Fade", count * 0.05f);

                // Hide everything else
                if (count == 10)
                  {
                    // At count 10, when _Fade is 0.5, the special cameras are turned off while the
                    // screen is half covered.
                    HideAllSpecialCameras();
                  }
                yield return null;
              }
          }
        else
          {

            // Fade out screen
            for (int count = 20; count >= 0; count--)
              {
                // Fades back from 1 to 0 over 21 frames.
                PrefabManager.instance.loadingScreen.sharedMaterial.SetFloat("_Fade", count * 0.05f);
                yield return null;
              }

            // Reset to default
            PrefabManager.instance.loadingScreen.gameObject.layer = 1;
            // The hidden state keeps _Fade at 1, so the show branch has to set it to 0 first.
            PrefabManager.instance.loadingScreen.sharedMaterial.SetFloat("_Fade", 1f);

            // In the map menu, buttonLayer stays none after the fade-out; the caller has to
            // restore it, as ToggleWindow does.
            if (GameManager.instance.gameScene != gameScenes.mapMenu)
              {
                buttonLayer = GameManager.layerButtons;
              }
          }

        // Wait
        yield return new WaitForSeconds(0.1f);
      }

    /* Toggle Popups */
    internal IEnumerator ToggleSmallWindow(Transform window)
      {

        // Input is blocked until the window's animation ends. A window at y 10 or higher is
        // treated as off screen and is shown; any lower y hides it.
        buttonLayer = (int)guiLayer.none;
        // Check if animating in or out
        if (window.position.y >= 10)
          {

            // In the main menu, the play button and then the banner play their hide clips one
            // after the other, with 0.1 s extra after the banner, before the window appears.
            if (GameManager.instance.gameScene == gameScenes.mainMenu)
              {
                // Stop animation
                PrefabManager.instance.mainMenuPlayButton.GetComponent<Animation>().Stop();
                PrefabManager.instance.mainMenuBanner.GetComponent<Animation>().Stop();

                // Hide main buttons
                PrefabManager.instance.mainMenuPlayButton.GetComponent<Animation>().Play("PlayButtonHide");
                yield return new WaitForSeconds(PrefabManager.instance.mainMenuPlayButton.GetComponent<Animation>()["PlayButtonHide"].clip.length);

                PrefabManager.instance.mainMenuBanner.GetComponent<Animation>().Play("BannerHide");
                yield return new WaitForSeconds(PrefabManager.instance.mainMenuBanner.GetComponent<Animation>()["BannerHide"].clip.length + 0.1f);
              }
            else if (GameManager.instance.gameScene == gameScenes.mapMenu)
              {
                // Map dragging is moved to layer 40 while the small window is open; the hide
                // branch sets it back to 27.
                dragLayer = 40;
              }

            // Skip setup window if no saved game
            if (window == PrefabManager.instance.saveSlotWindow && (!Loader.debugMode && DataManager.instance.variablesForSaving.saveSlot1["active"][0] == 0 && DataManager.instance.variablesForSaving.saveSlot2["active"][0] == 0 && DataManager.instance.variablesForSaving.saveSlot3["active"][0] == 0))
              {
                // With all three save slots inactive outside debug mode, the window is skipped and
                // slot 1 is chosen. This early return leaves buttonLayer at none.
                StartCoroutine(SetSaveSlot(1));
                yield break;
              }

            // The fade is started, not awaited, so it runs during the window animation.
            StartCoroutine(ToggleFadeScreen());
            // Show GUI element
            window.GetComponent<Animation>().Play("SmallWindowShow");
            yield return new WaitForSeconds(window.GetComponent<Animation>()["SmallWindowShow"].clip.length);
            // Buttons come back on layer 26 only once the show clip has finished.
            buttonLayer = 26;
            // The back button calls this method again with the same window. That call takes the
            // hide branch only if the show animation left the window below y 10.
            backButtonProcedure = delegate
            {
              StartCoroutine(ToggleSmallWindow(window));
            };
          }
        else
          {
            // The back button is cleared before the hide animation, so pressing it during the
            // animation starts nothing.
            backButtonProcedure = null;
            StartCoroutine(ToggleFadeScreen());
            // Hide GUI element
            window.GetComponent<Animation>().Play("SmallWindowHide");
            yield return new WaitForSeconds(window.GetComponent<Animation>()["SmallWindowHide"].clip.length);


            // The main menu buttons come back only while DataManager.saveSlot is 0.
            if (GameManager.instance.gameScene == gameScenes.mainMenu && DataManager.saveSlot == 0)
              {
                // Stop animation
                PrefabManager.instance.mainMenuPlayButton.GetComponent<Animation>().Stop();
                PrefabManager.instance.mainMenuBanner.GetComponent<Animation>().Stop();

                yield return new WaitForSeconds(0.1f);
                // Show main buttons
                PrefabManager.instance.mainMenuBanner.GetComponent<Animation>().Play("BannerShow");
                // Waiting only 70% of the banner clip makes the play button start while the banner
                // is still moving.
                yield return new WaitForSeconds(PrefabManager.instance.mainMenuBanner.GetComponent<Animation>()["BannerShow"].clip.length * 0.7f);

                PrefabManager.instance.mainMenuPlayButton.GetComponent<Animation>().Play("PlayButtonShow");
                yield return new WaitForSeconds(PrefabManager.instance.mainMenuPlayButton.GetComponent<Animation>()["PlayButtonShow"].clip.length);
              }
            else if (GameManager.instance.gameScene == gameScenes.mapMenu)
              {
                dragLayer = 27;
              }
            // After hiding, buttons always return to GameManager.layerButtons, whatever layer was
            // active before.
            buttonLayer = GameManager.layerButtons;
          }
      }

    /// <summary>
    /// Keeps the old sLayer and restores it at the end. The old buttonLayer goes into
    /// oldButtonLayer, but the final buttonLayer is always GameManager.layerButtons. A window at y
    /// 0 counts as open and is hidden; any other y shows it.
    /// </summary>
    internal IEnumerator ToggleWindow(Transform window, bool fadeOut = true, bool fadeIn = true, Camera specialCamera = null)
      {
        int bLayer = GameManager.layerButtons;
        int sLayerTemp = sLayer;
        oldButtonLayer = buttonLayer;
        buttonLayer = (int)guiLayer.none;
        sLayer = 40;

        // Fade loading screen in
        if (fadeOut)
          {
            // Awaited, so the loading screen covers the view before the window moves.
            yield return StartCoroutine(ToggleLoadingScreen());
          }

        // Check if showing or hiding
        if (window.position.y != 0f)
          {
            // Show GUI element
            if (specialCamera != null)
              {
                specialCamera.gameObject.SetActive(true);
              }

            // Reset layer (mostly for manual storage window)
            bLayer = GameManager.layerButtons;

            // The window is shown by moving it to the origin and hidden by moving it to (500,
            // 500), keeping z in both cases.
            window.position = new Vector3(0f, 0f, window.position.z);
            // Stopping a coroutine by name affects only one started by name on this component; the
            // hide branch restarts it by name.
            StopCoroutine("DragMap");

            // Hide window again from back button
            if (GuiManager.instance.backButtonProcedure == null && window != unlockWindow)
              {
                // An existing handler, for example one set by a small window, is kept. The unlock
                // window never gets one.
                backButtonProcedure = delegate
                {
                  StartCoroutine(ToggleWindow(window));
                };
              }

            if (GameManager.instance.gameScene == gameScenes.mapMenu)
              {
                PrefabManager.instance.mapMenu.gameObject.SetActive(false);
                if (window == PrefabManager.instance.upgradeWindow)
                  {
                    upgradeWindowOpen = true;
                    ToggleUpgradeTabs(0);
                    ToggleUpgradeArrows();
                    TrackManager.Track(trackEventNames.pageEnter, 5);
                  }
                else if (window == PrefabManager.instance.sWindow)
                  {
                    // For sWindow this replaces any handler set above, so back calls ToggleSWindow
                    // instead.
                    backButtonProcedure = delegate
                    {
                      ToggleSWindow(Scat.i, -1, true, true);
                    };
                    TrackManager.Track(trackEventNames.pageEnter, 8);
                  }
              }

            // Window specific
            if (PrefabManager.instance.windowBuyAcorn != null)
              {
                // The acorn purchase windows are told which window is open; the hide branch clears
                // this to null.
                PrefabManager.instance.windowBuyAcorn.window = window;
              }
            if (PrefabManager.instance.windowBuyAcornCancel != null)
              {
                PrefabManager.instance.windowBuyAcornCancel.window = window;
              }
          }
        else
          {
            // Closing any window clears the back handler, including one that a small window set
            // before this one opened.
            backButtonProcedure = null;

            // Hide GUI element
            window.position = new Vector3(500f, 500f, window.position.z);
            if (GameManager.instance.gameScene == gameScenes.mapMenu)
              {
                // Only these four windows save data when they close, and only in the map menu.
                if (window == PrefabManager.instance.upgradeWindow || window == PrefabManager.instance.sWindow || window == DailyRewardManager.instance.window || window == AchieveManager.instance.window)
                  {
                    DataManager.instance.SaveData();

                    if (window == PrefabManager.instance.upgradeWindow)
                      {
                        upgradeWindowOpen = false;
                        TrackManager.Track(trackEventNames.pageExit, 5);
                      }
                    else if (window == PrefabManager.instance.sWindow)
                      {
                        TrackManager.Track(trackEventNames.pageExit, 8);
                      }
                  }

                PrefabManager.instance.mapMenu.gameObject.SetActive(true);

                // Reenable inputs
                if (PrefabManager.instance.mapMenuBottomBar.transform.position.y < -5f - cameraVOffset || PrefabManager.instance.mapMenuTopBar.transform.position.y > 5f + cameraVOffset)
                  {
                    // Called only if a bar sits beyond ±(5 + cameraVOffset). For example, with
                    // cameraVOffset 0.5 a bottom bar at y -5.6 is below -5.5, so the menu is shown
                    // again.
                    MapMenuShow();
                  }
              }

            // Resume drag
            instance.StartCoroutine("DragMap");

            // Window specific
            if (PrefabManager.instance.windowBuyAcorn != null)
              {
                PrefabManager.instance.windowBuyAcorn.window = null;
              }
            if (PrefabManager.instance.windowBuyAcornCancel != null)
              {
                PrefabManager.instance.windowBuyAcornCancel.window = null;
              }

            if (PrefabManager.instance.mapUpgradeButton != null)
              {
                // Runs on every hide, in any scene, whenever the map upgrade button exists.
                PrefabManager.instance.mapUpgradeButton.UpgradeNotification();
              }
          }

        if (popUpShowing)
          {
            // An open popup is closed whether the window is opening or closing.
            PopUpHide(-1);
          }

        // The fade screen is dropped at once with no animation, because the loading screen is
        // covering the view.
        if (PrefabManager.instance.fadeScreen.gameObject.layer != 1)
          {
            // Hide fading screen
            PrefabManager.instance.fadeScreen.sharedMaterial.SetFloat("_Fade", 0f);
            PrefabManager.instance.fadeScreen.gameObject.layer = 1;
          }

        // Fade loading screen out
        if (fadeIn)
          {
            // With fadeIn false the loading screen stays up. Since ToggleLoadingScreen picks its
            // direction from the layer, the next call to it hides the screen.
            yield return StartCoroutine(ToggleLoadingScreen());
          }
        sLayer = sLayerTemp;

        buttonLayer = bLayer;
      }

    // Hide all special cameras
    void HideAllSpecialCameras()
      {
        // Each camera is checked for null separately, so any that don't exist in the current scene
        // are skipped.
        if (PrefabManager.instance.aCamera != null)
          {
            PrefabManager.instance.aCamera.gameObject.SetActive(false);
          }
        if (PrefabManager.instance.sCamera != null)
          {
            PrefabManager.instance.sCamera.gameObject.SetActive(false);
          }
        // GalleryManager.instance is checked too, so this also works where no gallery manager
        // exists.
        if (GalleryManager.instance != null && GalleryManager.instance.galleryCamera != null)
          {
            GalleryManager.instance.galleryCamera.gameObject.SetActive(false);
          }
      }

    /// <summary>
    /// Slides the window vertically instead of jumping it. At y 10 or higher it slides in to just
    /// under borderTop; otherwise it slides back up to y 10.
    /// </summary>
    internal IEnumerator ToggleWindowAnimation(Transform window)
      {
        int bLayer = GameManager.layerButtons;
        oldButtonLayer = buttonLayer;
        buttonLayer = (int)guiLayer.none;

        // Get start position
        float startY = 10;
        // The window is placed so its top edge touches borderTop. For example, borderTop 5 and a y
        // scale of 4 give a target of 3.
        float targetY = borderTop - window.localScale.y * 0.5f;
        // Check if animating in or out
        if (window.position.y >= startY)
          {
            // Buttons move to layer 26 when the window opens and to GameManager.layerButtons when
            // it closes.
            bLayer = 26;
          }
        else
          {
            targetY = startY;
          }

        StartCoroutine(ToggleFadeScreen());
        // Mathf.MoveTowards lands exactly on the target, so this loop ends as long as windowSpeed
        // is positive.
        while (window.position.y != targetY)
          {
            // Each frame moves the window by at most windowSpeed times Time.deltaTime, so the
            // slide runs at the same speed at any frame rate.
            window.position = new Vector3(window.position.x, Mathf.MoveTowards(window.position.y, targetY, windowSpeed * Time.deltaTime), window.position.z);
            yield return null;
          }
        // Buttons are enabled only once the window has reached its target; the fade started above
        // runs on its own.
        buttonLayer = bLayer;

      }

  }
