using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The main menu's jobs from the start: save slots (new, delete, continue), settings, the Chinese build, analytics
// consent.
public class MenuTests : GameTest
{
	// Intro (about 3.5 s) and the main menu's own intro (about 2.5 s) until its buttons take taps.
	static void MainMenu()
	{
		Host.Start("Intro");
		Host.Wait(7f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	static void WaitFor(string scene)
	{
		for (int i = 0; i < 30 && Application.loadedLevelName != scene; i++) Host.Wait(1f);
		Assert.Equal(scene, Application.loadedLevelName);
	}

	static int Active(int slot)
	{
		return DataManager.instance.GetSaveTable(slot)["active"][0];
	}

	[Fact]
	public void ANewSlotPlaysTheIntroMovieThenOpensTheMap()
	{
		MainMenu();
		// No game saved: the play button starts slot 1 at once.
		Assert.True(Host.Tap("mainMenuPlayButton"));
		WaitFor("MovieIntro");
		Assert.Equal(1, DataManager.saveSlot);
		Assert.Equal(1, Active(1));
		// A new game's data: nothing won, no acorns or leaves, the ape picked.
		Assert.Equal(0, DataManager.levelDataList[1]["status"]);
		Assert.Equal(0, DataManager.acornAmount);
		Assert.Equal(0, DataManager.leafAmount);
		Assert.Equal((int)objectTypes.ape, DataManager.selectedUnits[0]);
		// The movie plays to its end, where the loading screen comes back over it for the next scene. A tap then does
		// not start that load a second time (which faded the screen out again before the scene changed).
		Renderer loading = PrefabManager.instance.loadingScreen;
		for (int i = 0; i < 300 && loading.gameObject.layer != 1; i++) Host.Wait(1f / 30f);
		for (int i = 0; i < 600 && loading.gameObject.layer == 1; i++) Host.Wait(1f / 30f);
		Input.SetMouse(new Vector3(1f, 1f, 0f), true);
		Host.Wait(0.1f);
		Input.SetMouse(new Vector3(1f, 1f, 0f), false);
		bool covered = false;
		for (int i = 0; i < 90 && Application.loadedLevelName == "MovieIntro"; i++)
		{
			covered = loading.gameObject.layer != 1;
			Host.Wait(1f / 30f);
		}
		Assert.True(covered);
		WaitFor("MapMenu");
		Assert.Equal("MapMenu", Loader.nextScene);
	}

	[Fact]
	public void ADeletedSlotIsEmptyAndStartsANewGameWhenPicked()
	{
		MainMenu();
		DataManager.saveSlot = 1;
		DataManager.instance.SaveData();
		// A game saved in slot 1 alone is enough for the play button to open the save-slot window.
		Host.Tap("mainMenuPlayButton");
		Host.Wait(4f);
		Assert.Contains("PICK SAVE SLOT", Host.Texts());
		Assert.DoesNotContain(TextManager.GetText("delete confirm text"), Host.Texts());
		Host.Tap("deleteSaveSlot");
		Host.Tap("saveSlot1");
		Assert.Contains(TextManager.GetText("delete confirm text"), Host.Texts());
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Host.Tap("saveSlotConfirmDelete");
		Assert.Equal(0, Active(1));
		Assert.DoesNotContain(TextManager.GetText("delete confirm text"), Host.Texts());
		// Picked again, the emptied slot is a first game: the intro movie.
		Host.Tap("saveSlot1");
		WaitFor("MovieIntro");
		// The deletion was kept: a new run reads slot 1 as the new game now saved, not the old one.
		Engine.Reset();
		MainMenu();
		Assert.Equal(1, Active(1));
		Assert.Equal(0, Active(2));
	}

	[Fact]
	public void AContinuedSlotOpensTheMapWithItsProgress()
	{
		MainMenu();
		DataManager.saveSlot = 2;
		DataManager.acornAB = 40;
		DataManager.instance.SaveData();
		DataManager.acornAB = 0;
		Engine.Reset();
		MainMenu();
		Host.Tap("mainMenuPlayButton");
		Host.Wait(4f);
		Host.Tap("saveSlot2");
		WaitFor("MapMenu");
		Host.Wait(3f);
		Assert.Equal(2, DataManager.saveSlot);
		Assert.Equal(40, DataManager.acornAmount);
		Assert.Equal("40", PrefabManager.instance.mapAcornAmount.text);
	}

	[Fact]
	public void SettingsSwitchMusicSoundTooltipsAndAnalyticsAndAreKept()
	{
		MainMenu();
		Host.Tap("settingsButton");
		Host.Wait(4f);
		Assert.Contains("SETTINGS", Host.Texts());
		foreach (string key in new[] { "music", "sfx", "tooltip", "analytics" })
		{
			Assert.Equal(1, DataManager.settings[key]);
			Host.Tap(key + "SettingsButton");
			Assert.Equal(0, DataManager.settings[key]);
		}
		Assert.True(AudioManager.instance.thisAudioSources.All(s => s.mute) && AudioManager.instance.musicSource.mute);
		// The back key closes the open window (its back action), not the quit window.
		Host.Back();
		Host.Wait(4f);
		Assert.DoesNotContain("SETTINGS", Host.Texts());
		Assert.DoesNotContain(TextManager.GetText("quit question"), Host.Texts());
		Engine.Reset();
		MainMenu();
		Assert.Equal(0, DataManager.settings["music"] + DataManager.settings["sfx"] + DataManager.settings["tooltip"] + DataManager.settings["analytics"]);
		Assert.True(AudioManager.instance.musicSource.mute);
		Host.Tap("settingsButton");
		Host.Wait(4f);
		// The marks show the saved settings.
		Assert.False(GameObject.Find("musicSettingsButton").GetComponent<ButtonController>().thisMesh2.gameObject.activeSelf);
		Host.Tap("musicSettingsButton");
		Assert.Equal(1, DataManager.settings["music"]);
	}

	[Fact]
	public void TheChineseBuildShowsTheMenusInChinese()
	{
		Action restore = KeepEnglishTexts();
		try
		{
			DataManager.language = languages.cn;
			MainMenu();
			// The save-slot window waits closed where the scene put it (the Chinese build does not shift it down, nor back up).
			Assert.Equal(20f, PrefabManager.instance.saveSlotWindow.position.y);
			Host.Tap("settingsButton");
			Host.Wait(4f);
			Assert.Contains(TextManager.GetText("settings"), Host.Texts());
			Assert.NotEqual("SETTINGS", TextManager.GetText("settings"));
			Assert.DoesNotContain("SETTINGS", Host.Texts());
			// The social buttons are put away in the Chinese build.
			Assert.Equal(1, PrefabManager.instance.twitterButton.gameObject.layer);
		}
		finally
		{
			restore();
		}
	}

	[Fact]
	public void AnalyticsAreSentOnlyWithTheSettingOn()
	{
		int before = GA.Events.Count;
		MainMenu();
		Host.Tap("mainMenuPlayButton");
		WaitFor("MovieIntro");
		Assert.Contains(GA.Events.Skip(before), e => e.EventName.StartsWith("NewUser:"));
		Engine.Reset();
		MainMenu();
		Host.Tap("settingsButton");
		Host.Wait(4f);
		Host.Tap("analyticsSettingsButton");
		Host.Back();
		Host.Wait(4f);
		before = GA.Events.Count;
		Host.Tap("mainMenuPlayButton");
		Host.Wait(4f);
		Host.Tap("saveSlot2");
		WaitFor("MovieIntro");
		Assert.Equal(2, DataManager.saveSlot);
		Assert.Equal(before, GA.Events.Count);
	}
}
