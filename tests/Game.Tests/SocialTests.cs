// Facebook (login, invites for leaves, share, brag, score posts) and the score services (Google Play, GameCircle):
// through the game's own code, with the stand-ins answering as their test calls set them.
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class SocialTests : GameTest
{
	static readonly Dictionary<string, string> Friends = new Dictionary<string, string> { { "f1", "Ann Lee" }, { "f2", "Bob Ray" }, { "f3", "Cy" } };

	// Slot 1 saved with level 1 cleared (past the map tutorial) and the Facebook setting given, then the map.
	static void OpenMap(int facebook)
	{
		Host.Start("MainMenu");
		DataManager.saveSlot = 1;
		DataManager.instance.ClearData();
		DataManager.levelDataList[1]["status"] = 1;
		DataManager.settings["facebook"] = facebook;
		DataManager.instance.SaveData();
		Loader.nextScene = "MapMenu";
		Host.Start("Loader");
		Host.Wait(2f);
	}

	// The main menu's play button, then slot 1 once its window is in (its buttons on the pop-up layer), to the map.
	static void PlaySlot1()
	{
		Host.Tap("mainMenuPlayButton");
		WaitFor(() => GuiManager.instance.buttonLayer == 26, 5f);
		Host.Tap("saveSlot1");
		WaitFor(() => Application.loadedLevelName == "MapMenu", 5f);
	}

	static void WaitFor(System.Func<bool> done, float seconds)
	{
		for (float t = 0f; t < seconds && !done(); t += 0.5f) Host.Wait(0.5f);
	}

	[Fact]
	public void FacebookLoginNotSignedInShowsItsErrorUntilCancelled()
	{
		OpenMap(1);
		Assert.True(Host.Tap("inviteFriendsButton"));
		Assert.Contains("Logging into Facebook,\nplease wait.", Host.Texts());
		// The stand-in answers the login as cancelled: the error stays on screen with its Cancel button.
		Host.Wait(2.5f);
		Assert.False(FB.IsLoggedIn);
		Assert.Contains("Error logging into Facebook,\nplease try later.", Host.Texts());
		Assert.True(Host.Tap("facebookLoginWindowCancel"));
		Assert.DoesNotContain("Error logging into Facebook,\nplease try later.", Host.Texts());
		Assert.False(GuiManager.instance.inviteFriendsWindowOpen);
		Assert.Empty(FB.Requests);
	}

	[Fact]
	public void InvitingFriendsGivesLeavesForEachInvited()
	{
		FB.SetTestUser("100", "Koko", Friends);
		OpenMap(1);
		Host.Tap("inviteFriendsButton");
		WaitFor(() => GuiManager.instance.buttonLayer == 25 && GuiManager.instance.inviteFriendsWindowOpen, 8f);
		// Signed in: the invite window opens on the friends the stand-in lists.
		Assert.True(GuiManager.instance.inviteFriendsWindowOpen);
		Assert.Contains("Ann Lee", Host.Texts());
		// The back key closes it (InviteFriends.cs:334) and opens no other window; signed in, it opens at once again.
		Host.Back();
		WaitFor(() => GuiManager.instance.buttonLayer == 25, 3f);
		Assert.False(GuiManager.instance.inviteFriendsWindowOpen);
		Assert.False(GuiManager.instance.dailyWindowOpen);
		Host.Tap("inviteFriendsButton");
		WaitFor(() => GuiManager.instance.buttonLayer == 25, 3f);
		Assert.True(GuiManager.instance.inviteFriendsWindowOpen);

		Assert.True(Host.Tap("selectAllButton"));
		Assert.Contains("Selected: 3", Host.Texts());
		Assert.Contains("+15", Host.Texts());
		Assert.True(Host.Tap("inviteButton"));
		Host.Wait(1f);
		Assert.Equal(new[] { "f1", "f2", "f3" }, FB.Requests.Single().To);
		Assert.Contains("Successfully invited 3 friends!", Host.Texts());
		int leaves = DataManager.leafAmount;
		Assert.True(Host.Tap("rewardWindowAccept"));
		Assert.Equal(leaves + 15, DataManager.leafAmount);
		Assert.Equal(15, DataManager.instance.GetSaveTable(1)["leafAmountAchieved"][0]);
	}

	// The main menu with a saved game shows its share bubble; the share signs in first.
	static void ShareFromMainMenu()
	{
		Host.Start("MainMenu");
		DataManager.saveSlot = 1;
		DataManager.instance.ClearData();
		DataManager.instance.SaveData();
		Host.Start("MainMenu");
		Host.Wait(3f);
		Assert.True(Host.Tap("facebookShare"));
	}

	[Fact]
	public void ShareSignsInFirstThenSendsTheRequest()
	{
		FB.SetTestUser("100", "Koko", Friends);
		ShareFromMainMenu();
		Assert.True(FB.IsLoggedIn);
		FB.SentRequest share = FB.Requests.Single();
		Assert.Equal("Help me defend the forest!", share.Title);
		Assert.Empty(share.To);
	}

	// Signed in with publish_actions: the score posts carry the leaves saved as the score and the lumberjacks as the
	// jacks (ScoreManager.cs:383, :413, :445), and the brag tells the level's numbers.
	[Fact]
	public void ScorePostsAndBragCarryTheirOwnNumbers()
	{
		FB.SetTestUser("100", "Koko", Friends);
		ShareFromMainMenu();
		DataManager.saveSlot = 1;
		DataManager.settings["facebook"] = 1;
		DataManager.levelDataList[1]["status"] = 1;
		DataManager.leafAmountAchieved = 30;
		DataManager.enemiesKilled = 42;
		DataManager.instance.SaveData();
		int leaves = DataManager.instance.GetLeafSavedAmount(1);
		Assert.Equal(30, leaves);
		GameManager.level = 1;
		foreach (string type in new[] { "victory", "defeat", "endless" })
		{
			FB.Posts.Clear();
			if (type == "victory") ScoreManager.instance.VictoryPostScore();
			else if (type == "defeat") ScoreManager.instance.DefeatPostScore();
			else ScoreManager.instance.EndlessPostScore();
			string score = FB.Posts.Single(p => p.Path.EndsWith(":accomplish")).FormData["new_score"];
			Assert.Contains("type=" + type + "&", score);
			Assert.Contains("&acorn=30&jack=42&", score);
			Assert.Equal("30", FB.Posts.Single(p => p.Path == "/me/scores").FormData["score"]);
		}
		GameManager.instance.enemiesKilled = 7;
		ScoreManager.instance.FacebookBrag();
		Assert.Equal("I just whacked 7 Lumberjacks!", FB.Feeds.Single().LinkName);
	}

	[Fact]
	public void ScoresAndAchievementsGoToGooglePlayOnlyWhenSignedIn()
	{
		// Slot 1 with leaves, trees and lumberjacks (past the first lumberjack achievement, 100 knocked down).
		Host.Start("MainMenu");
		DataManager.saveSlot = 1;
		DataManager.instance.ClearData();
		DataManager.levelDataList[1]["status"] = 1;
		DataManager.levelDataList[1]["percent"] = 100;
		DataManager.leafAmountAchieved = 120;
		DataManager.enemiesKilled = 150;
		DataManager.instance.SaveData();
		DataManager.saveSlot = 0;
		Host.Wait(3f);
		PlayGamesPlatform google = PlayGamesPlatform.Instance;

		// Not signed in: the connect button's sign-in fails and nothing is reported on the way to the map.
		Assert.True(Host.Tap("googlePlayConnectButton"));
		Assert.Same(google, Social.Active);
		Assert.Equal(0, DataManager.settings["googlePlay"]);
		PlaySlot1();
		Assert.Equal("MapMenu", Application.loadedLevelName);
		Assert.Empty(google.Scores);
		Assert.Empty(google.Achievements);

		// Signed in from the main menu: the setting is kept, the slots' scores are reported on leaving it, and the
		// reached achievement when the map checks them.
		google.SetTestUser("g1", "Koko");
		Host.Start("MainMenu");
		Host.Wait(3f);
		Assert.True(Host.Tap("googlePlayConnectButton"));
		Assert.True(Social.localUser.authenticated);
		Assert.Equal(1, DataManager.settings["googlePlay"]);
		PlaySlot1();
		Assert.Equal("MapMenu", Application.loadedLevelName);
		Assert.Contains(google.Scores, s => s.leaderboardID == "CgkIy_jLn6QTEAIQAg" && s.value == DataManager.instance.GetLeafSavedAmount(1));
		Assert.Contains(google.Scores, s => s.leaderboardID == "CgkIy_jLn6QTEAIQBA" && s.value == DataManager.instance.TreeSavedAmount(1));
		Assert.Contains(google.Scores, s => s.leaderboardID == "CgkIy_jLn6QTEAIQAw" && s.value == 150);
		Assert.Contains(google.Achievements, a => a.id == "CgkIy_jLn6QTEAIQCw" && a.completed);
	}

	// On a Kindle the same scores and achievements go to GameCircle, under its own names.
	[Fact]
	public void OnAKindleScoresAndAchievementsGoToGameCircle()
	{
		DataManager.kindle = true;
		try
		{
			Host.Start("MainMenu");
			DataManager.saveSlot = 1;
			DataManager.instance.ClearData();
			DataManager.levelDataList[1]["status"] = 1;
			DataManager.enemiesKilled = 150;
			DataManager.instance.SaveData();
			GameCircleSocial.Instance.SetTestUser("a1", "Koko");
			Host.Start("MainMenu");
			Host.Wait(3f);
			Assert.True(Host.Tap("amazonConnectButton"));
			Assert.Same(GameCircleSocial.Instance, Social.Active);
			Assert.Equal(1, DataManager.settings["amazon"]);
			PlaySlot1();
			Assert.Contains(GameCircleSocial.Instance.Scores, s => s.leaderboardID == "jack" && s.value == 150);
			Assert.Contains(GameCircleSocial.Instance.Achievements, a => a.id == "jack100" && a.completed);
			Assert.Empty(PlayGamesPlatform.Instance.Scores);
		}
		finally
		{
			DataManager.kindle = false;
		}
	}
}
