// Stands in for the engine's UnityEngine.SocialPlatforms (ISocialPlatform, ILocalUser, IAchievement, the Local platform): sign-in fails unless a test sets a user; scores and achievement progress reported while signed in are kept in memory.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		bool completed { get; }
	}

	public class LocalUser : ILocalUser
	{
		internal string testId;
		internal string testName;

		public string id { get; private set; }

		public string userName { get; private set; }

		public bool authenticated { get; private set; }

		// Signs in the user a test has set; with none set, sign-in fails.
		public void Authenticate(Action<bool> callback)
		{
			if (testId != null)
			{
				id = testId;
				userName = testName;
				authenticated = true;
			}
			if (callback != null)
				callback(authenticated);
		}

		internal void SignOut()
		{
			id = null;
			userName = null;
			authenticated = false;
		}
	}

	public class Achievement : IAchievement
	{
		public string id { get; set; }

		public double percentCompleted { get; set; }

		public bool completed
		{
			get { return percentCompleted >= 100.0; }
		}
	}

	// A score reported to a leaderboard.
	public class Score
	{
		public string leaderboardID;
		public long value;
	}

	// The platform: its user, and what was reported while that user was signed in.
	public class Local : ISocialPlatform
	{
		readonly LocalUser user = new LocalUser();

		public readonly List<Score> Scores = new List<Score>();
		public readonly List<Achievement> Achievements = new List<Achievement>();

		public ILocalUser localUser
		{
			get { return user; }
		}

		// Test-facing: the user the next Authenticate signs in; a null id means nobody can sign in,
		// and signs out whoever is signed in.
		public void SetTestUser(string id, string name)
		{
			user.testId = id;
			user.testName = name;
			if (id == null)
				user.SignOut();
		}

		// Test-facing: back to a new run: nobody set or signed in, nothing reported.
		public void Reset()
		{
			SetTestUser(null, null);
			Scores.Clear();
			Achievements.Clear();
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (user.authenticated)
				Scores.Add(new Score { leaderboardID = board, value = score });
			if (callback != null)
				callback(user.authenticated);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (user.authenticated)
			{
				Achievement achievement = Achievements.Find(a => a.id == achievementID);
				if (achievement == null)
				{
					achievement = new Achievement { id = achievementID };
					Achievements.Add(achievement);
				}
				achievement.percentCompleted = Math.Max(achievement.percentCompleted, progress);
			}
			if (callback != null)
				callback(user.authenticated);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			IAchievement[] loaded = user.authenticated ? Achievements.ToArray() : new IAchievement[0];
			if (callback != null)
				callback(loaded);
		}

		// Nothing is drawn.
		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}
	}
}
