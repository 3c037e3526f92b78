/*
 * Maps trackEventNames values to calls on GA.API.Design.NewEvent, and for purchases also
 * GA.API.Business.NewEvent. It builds colon-separated event names from objectTypes member names,
 * the zero-padded level number and GameManager state. Every entry point funnels into TrackEvent,
 * which does nothing unless DataManager.settings["analytics"] is 1. Some cases call Track again:
 * defeat and victory add balanceSpawn, and levelExit adds powerUpSelect and consume. Those nested
 * events pass the same gate and read GameManager.instance as it stands at that moment.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(GA_SystemTracker))]
internal class TrackManager
{
    static Dictionary<string, string> stringData = new Dictionary<string, string>();
    static System.TimeSpan time = new System.TimeSpan (0, 0, 0);

    /// <summary>
    /// The overloads fill missing arguments with zero. Which of eventValue and eventCategory
    /// matters depends on the case in TrackEvent: upgradeUnit reads the object type from
    /// eventCategory, while selectUnit reads it from eventValue.
    /// </summary>
    internal static void Track (trackEventNames eventName)
    {
        TrackEvent (eventName, 0, 0, 0);
    }

    internal static void Track (trackEventNames eventName, int eventValue)
    {
        TrackEvent (eventName, eventValue, 0, 0);
    }

    internal static void Track (trackEventNames eventName, int eventValue, int eventCategory)
    {
        TrackEvent (eventName, eventValue, eventCategory, 0);
    }

    internal static void TrackError (string eventName, string message)
    {
        
    }

    /// <summary>
    /// Sends one selectUnit event per entry in selectedUnitButtonTable and one selectAction event
    /// per entry in selectedActionButtonTable. Each button's objectType is passed as the int
    /// eventValue. With no GuiManager instance nothing is sent.
    /// </summary>
    internal static void TrackUnitAndActionSelect ()
    {
        if (GuiManager.instance != null) {
            foreach (KeyValuePair<int, ButtonController> unitPair in GuiManager.instance.selectedUnitButtonTable) {
                Track (trackEventNames.selectUnit, (int)unitPair.Value.objectType);
            }
            foreach (KeyValuePair<int, ButtonController> actionPair in GuiManager.instance.selectedActionButtonTable) {
                Track (trackEventNames.selectAction, (int)actionPair.Value.objectType);
            }
        }
    }

    /// <summary>
    /// The analytics setting is checked on every call, including nested ones, and any value other
    /// than 1 skips the whole switch. Cases that only break produce no call.
    /// </summary>
    static void TrackEvent (trackEventNames eventName, int eventValue, int eventCategory, int extra = 0)
    {
        if (DataManager.settings["analytics"] == 1) {
            switch (eventName) {
                #region custom
                // This is the only case that follows its event with GA_Queue.ForceSubmit.
                case trackEventNames.cracked:
                    GA.API.Design.NewEvent ("Cracked", 1f);
            GA_Queue.ForceSubmit ();
                    break;

                case trackEventNames.settingsMusic:
                    break;

                case trackEventNames.settingsSFX:
                    break;

                case trackEventNames.settingsVibration:
                    break;

                case trackEventNames.settingsTutorial:
                    break;

                case trackEventNames.settingsFacebook:
                    break;

                case trackEventNames.newSaveSlot:
                    break;
                    
                case trackEventNames.deleteSaveSlot:
                    break;

                case trackEventNames.analytics:
                    break;

                // Each ads outcome sends a fixed name with value 1 and ignores both eventValue and
                // eventCategory.
                case trackEventNames.adsViewed:
                    GA.API.Design.NewEvent ("Ads:Viewed", 1);
                    break;

                case trackEventNames.adsRewarded:
                    GA.API.Design.NewEvent ("Ads:Rewarded", 1);
                    break;

                case trackEventNames.adsSkipped:
                    GA.API.Design.NewEvent ("Ads:Skipped", 1);
                    break;

                case trackEventNames.adsFinished:
                    GA.API.Design.NewEvent ("Ads:Finished", 1);
                    break;

                case trackEventNames.adsFailed:
                    GA.API.Design.NewEvent ("Ads:Failed", 1);
                    break;

                case trackEventNames.adsNotSupported:
                    GA.API.Design.NewEvent ("Ads:NotSupported", 1);
                    break;

                case trackEventNames.adsNotAvailable:
                    GA.API.Design.NewEvent ("Ads:NotAvailable", 1);
                    break;
                #endregion

                #region game
                case trackEventNames.levelSelect:
                    break;
                    
                case trackEventNames.upgradeUnit:
                    // Casting eventCategory to objectTypes writes the member name into the event
                    // name, with eventValue as the value. An int with no matching member is
                    // written as its number.
                    GA.API.Design.NewEvent ("Upgrade:Unit:" + (objectTypes)eventCategory, eventValue);
                    break;
                    
                case trackEventNames.upgradeAction:
                    GA.API.Design.NewEvent ("Upgrade:Action:" + (objectTypes)eventCategory, eventValue);
                    break;
                    
                case trackEventNames.upgradeResetUnit:
                    GA.API.Design.NewEvent ("UpgradeReset:Unit:" + (objectTypes)eventCategory, eventValue);
                    break;
                    
                case trackEventNames.upgradeResetAction:
                    GA.API.Design.NewEvent ("UpgradeReset:Action:" + (objectTypes)eventCategory, eventValue);
                    break;
                    
                case trackEventNames.selectUnit:
                    // Sent without a value. The object type comes from eventValue here, which
                    // matches how TrackUnitAndActionSelect passes it.
                    GA.API.Design.NewEvent ("Select:Unit:" + (objectTypes)eventValue);
                    break;
                    
                case trackEventNames.removeUnit:
                    break;
                    
                case trackEventNames.selectAction:
                    GA.API.Design.NewEvent ("Select:Action:" + (objectTypes)eventValue);
                    break;
                    
                case trackEventNames.removeAction:
                    break;

                case trackEventNames.balanceSpawn:
                    // ToString("D2") pads the level to two digits, so level 3 gives "Level
                    // 03:Game:BalanceSpawn". The same balanceSpawnAmount is then sent again under
                    // a level-independent name.
                    GA.API.Design.NewEvent ("Level " + GameManager.level.ToString ("D2") + ":Game:BalanceSpawn", GameManager.instance.balanceSpawnAmount);
                    GA.API.Design.NewEvent ("BalanceSpawnEvents", GameManager.instance.balanceSpawnAmount);
                    break;

                case trackEventNames.defeat:
                    // Player health of zero or below picks the PlayerDeath names; any other defeat
                    // is recorded as HomeTree. levelTime is the value of the per-level event, and
                    // the level number is the value of the summary event.
                    if (PlayerController.instance.health <= 0) {
                        GA.API.Design.NewEvent ("Level " + GameManager.level.ToString ("D2") + ":Game:Defeat:PlayerDeath", GameManager.instance.levelTime);
                        GA.API.Design.NewEvent ("DefeatEvents:PlayerDeath", GameManager.level);
                    } else {
                        GA.API.Design.NewEvent ("Level " + GameManager.level.ToString ("D2") + ":Game:Defeat:HomeTree", GameManager.instance.levelTime);
                        GA.API.Design.NewEvent ("DefeatEvents:HomeTree", GameManager.level);
                    }
                    GA.API.Design.NewEvent ("Level " + GameManager.level.ToString ("D2") + ":Game:Collect:Acorn", GameManager.instance.acornLevelCollected);
                    // balanceSpawn is re-entered through Track only when balanceSpawnAmount is
                    // positive, so a level with no balance spawns sends no zero-valued event.
                    if (GameManager.instance.balanceSpawnAmount > 0) {
                        Track (trackEventNames.balanceSpawn);
                    }
                    break;

                case trackEventNames.victory:
                    GA.API.Design.NewEvent ("Level " + GameManager.level.ToString ("D2") + ":Game:Victory", eventValue);
                    // eventValue falls into one of three summary names. A value of 34 gives
                    // VictoryEvents:35, 35 through 59 give VictoryEvents:60, and 60 and above give
                    // VictoryEvents:100. Negative values land in the first bucket.
                    if (eventValue < 35) {
                        GA.API.Design.NewEvent ("VictoryEvents:35", GameManager.level);
                    } else if (eventValue < 60) {
                        GA.API.Design.NewEvent ("VictoryEvents:60", GameManager.level);
                    } else {
                        GA.API.Design.NewEvent ("VictoryEvents:100", GameManager.level);
                    }
                    GA.API.Design.NewEvent ("Level " + GameManager.level.ToString ("D2") + ":Game:Collect:Acorn", GameManager.instance.acornLevelCollected);
                    if (GameManager.instance.balanceSpawnAmount > 0) {
                        Track (trackEventNames.balanceSpawn);
                    }
                    break;

                case trackEventNames.unlock:
                    break;

                case trackEventNames.sBuy:
                    // The price comes from SManager.GetP for the item in eventCategory. It is sent
                    // as a Design value even when it is zero, and only a positive price also
                    // reaches the Business call.
                    float price = 0f;
                    price = SManager.GetP (eventCategory);
                    GA.API.Design.NewEvent ("sBuy:" + (objectTypes)eventCategory, price);
                    if (price > 0f) { //地区价格==0错误                   
                        if (DataManager.language == languages.cn) {
                            // Amounts are passed as whole hundredths. With the cn language, a
                            // price of 6 becomes Convert.ToInt32(6 * 0.163 * 100) =
                            // Convert.ToInt32(97.8) = 98. Elsewhere, 0.99 becomes 99 even though
                            // the float product is slightly under 99, because Convert.ToInt32
                            // rounds to the nearest integer rather than truncating.
                            GA.API.Business.NewEvent ("sBuy:" + (objectTypes)eventCategory, "USD",
                                System.Convert.ToInt32 (price * 0.163f * 100)); //*美元汇率，*100进至分                          
                        } else {
                            GA.API.Business.NewEvent ("sBuy:" + (objectTypes)eventCategory, "USD", System.Convert.ToInt32 (price * 100));//*100进至分
                        }
                    }
                    break;

                case trackEventNames.sBuyFailed:
                    GA.API.Design.NewEvent ("sBuyFailed:" + (objectTypes)eventCategory, eventValue);
                    break;

                case trackEventNames.sBuyVerFailed:
                    GA.API.Design.NewEvent ("sBuyVerFailed:" + (objectTypes)eventCategory, eventValue);
                    break;

                case trackEventNames.aBuy:
                    // The acorn amount is recorded twice: once as a Design value and once as a
                    // Business amount with "Acorn" as the currency string.
                    GA.API.Design.NewEvent ("aBuy:" + (objectTypes)eventCategory, eventValue);
                    GA.API.Business.NewEvent ("aBuy:" + (objectTypes)eventCategory, "Acorn", eventValue);
                    break;

                case trackEventNames.notEnoughAcorn:
                    GA.API.Design.NewEvent ("NotEnoughAcorn:" + (objectTypes)eventCategory, eventValue);
                    break;
                    #endregion

                    #region app
                case trackEventNames.dailyFacebook:
                    GA.API.Design.NewEvent ("Social:Facebook", eventValue);
                    break;

                case trackEventNames.dailyTwitter:
                    GA.API.Design.NewEvent ("Social:Twitter", eventValue);
                    break;

                case trackEventNames.rate:
                    GA.API.Design.NewEvent ("Rate", eventValue);
                    break;

                case trackEventNames.sessionStart:
                    break;

                case trackEventNames.sessionEnd:
                    break;

                case trackEventNames.pageEnter:
                    break;

                case trackEventNames.pageExit:
                    break;

                case trackEventNames.levelEnter:
                    break;

                case trackEventNames.levelExit:
                    // Both nested cases read GameManager.instance now. They report whatever
                    // power-up flags and consume counters hold at the moment levelExit is tracked.
                    Track (trackEventNames.powerUpSelect);
                    Track (trackEventNames.consume);
                    break;

                case trackEventNames.tutorialFinish:
                    // The name depends on the current scene: mapMenu sends TutorialFinish:Level,
                    // and any other scene sends TutorialFinish:Map.
                    if (GameManager.instance.gameScene == gameScenes.mapMenu) {
                        GA.API.Design.NewEvent ("TutorialFinish:Level", 1);
                    } else {
                        GA.API.Design.NewEvent ("TutorialFinish:Map", 1);
                    }
                    break;

                case trackEventNames.powerUpSelect:
                    // Each enabled power-up flag sends its own event with value 1. Several
                    // selected power-ups send several events, and none sends nothing.
                    if (GameManager.instance.powerTime) {
                        GA.API.Design.NewEvent ("PowerupSelect:Time", 1);
                    }
                    if (GameManager.instance.powerTeleport) {
                        GA.API.Design.NewEvent ("PowerupSelect:Teleport", 1);
                    }
                    if (GameManager.instance.powerPepper) {
                        GA.API.Design.NewEvent ("PowerupSelect:Pepper", 1);
                    }
                    if (GameManager.instance.powerBurger) {
                        GA.API.Design.NewEvent ("PowerupSelect:Burger", 1);
                    }
                    break;

                case trackEventNames.consume:
                    // Consume counts are sent as values, and only when they are above zero.
                    if (GameManager.instance.melonConsumed > 0) {
                        GA.API.Design.NewEvent ("Consume:Melon", GameManager.instance.melonConsumed);
                    }
                    if (GameManager.instance.mushroomConsumed > 0) {
                        GA.API.Design.NewEvent ("Consume:Mushroom", GameManager.instance.mushroomConsumed);
                    }
                    break;

                case trackEventNames.newUser:
                    // The device model string is appended to the name, so each model yields its
                    // own event name.
                    GA.API.Design.NewEvent ("NewUser:" + SystemInfo.deviceModel);
                    break;
                    #endregion
            }
        }
    }

    /// <summary>
    /// Joins the enabled power-up names in a fixed order with ", " between them. For example, time
    /// and pepper enabled gives "time, pepper", and none enabled gives an empty string.
    /// </summary>
    static string PowerUpString ()
    {
        string text = string.Empty;
        if (GameManager.instance.powerTime) {
            text += "time";
        }
        if (GameManager.instance.powerTeleport) {
            text = AddComma (text);
            text += "teleport";
        }
        if (GameManager.instance.powerPepper) {
            text = AddComma (text);
            text += "pepper";
        }
        if (GameManager.instance.powerBurger) {
            text = AddComma (text);
            text += "burger";
        }
        return text;
    }

    static string ConsumeString ()
    {
        // Uses the same pattern for consumables: both melon and mushroom consumed gives "melon,
        // mushroom".
        string text = string.Empty;
        if (GameManager.instance.melonConsumed > 0) {
            text += "melon";
        }
        if (GameManager.instance.mushroomConsumed > 0) {
            text = AddComma (text);
            text += "mushroom";
        }
        return text;
    }

    /// <summary>
    /// Adds the separator only when text already holds a name, so the first name never gets a
    /// leading comma.
    /// </summary>
    static string AddComma (string text)
    {
        if (text.Length > 0) {
            text += ", ";
        }
        return text;
    }
}
