// Base of the tests: each test gets a new GAME_DATA_DIR and a reset engine; tests run one at a time (the game keeps
// its state in statics).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	readonly string dataDir;

	protected GameTest()
	{
		dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Engine.Reset();
		// The outside services too: nobody signed in, nothing kept, the engine's default social platform, no order
		// made or to be paid.
		FB.Reset();
		GooglePlayGames.PlayGamesPlatform.Instance.Reset();
		GameCircleSocial.Instance.Reset();
		Social.Active = null;
		SmartIAPLib.SmartIAP.TestPaysNext = false;
		SmartIAPLib.SmartIAP.Orders.Clear();
	}

	// A test fails when the game's own code threw in a message, coroutine or invoke on the way.
	public void Dispose()
	{
		var errors = string.Join("\n", Engine.Errors);
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
		Assert.True(errors.Length == 0, errors);
	}

	// SetLanguage swaps the game's static texts for the Chinese ones; the tests share one process, so the English
	// ones are put back after.
	protected static Action KeepEnglishTexts()
	{
		FieldInfo general = typeof(TextManager).GetField("generalText", BindingFlags.Static | BindingFlags.NonPublic);
		object generalText = general.GetValue(null);
		string[] share = DataManager.shareSentences;
		var units = (Dictionary<string, string>[])DataManager.unitUpgradeDataList.Clone();
		var actions = (Dictionary<string, string>[])DataManager.actionUpgradeDataList.Clone();
		var specials = (Dictionary<string, string>[])DataManager.specialUnlockUpgradeDataList.Clone();
		string[] tooltips = (string[])DataManager.tooltipText.Clone();
		Hashtable[] s = SManager.sData.Select(h => (Hashtable)h.Clone()).ToArray();
		Hashtable[] a = AchieveManager.achievementDataList.Select(h => (Hashtable)h.Clone()).ToArray();
		string currency = SManager.currency;
		return delegate {
			DataManager.language = languages.en;
			general.SetValue(null, generalText);
			DataManager.shareSentences = share;
			units.CopyTo(DataManager.unitUpgradeDataList, 0);
			actions.CopyTo(DataManager.actionUpgradeDataList, 0);
			specials.CopyTo(DataManager.specialUnlockUpgradeDataList, 0);
			tooltips.CopyTo(DataManager.tooltipText, 0);
			for (int i = 0; i < s.Length; i++) { SManager.sData[i]["title"] = s[i]["title"]; SManager.sData[i]["desc"] = s[i]["desc"]; }
			for (int i = 0; i < a.Length; i++) { AchieveManager.achievementDataList[i]["title"] = a[i]["title"]; AchieveManager.achievementDataList[i]["text"] = a[i]["text"]; }
			SManager.currency = currency;
		};
	}

	// The camera's pan over a level is skipped with touches, until the power-up choice takes taps.
	protected static void SkipLevelPan()
	{
		for (int i = 0; i < 40 && PrefabManager.instance.powerupNext.gameObject.layer != 25; i++)
		{
			Input.SetMouse(new Vector3(1f, 1f, 0f), true);
			Host.Wait(0.5f);
			Input.SetMouse(new Vector3(1f, 1f, 0f), false);
			Host.Wait(0.5f);
		}
	}
}
