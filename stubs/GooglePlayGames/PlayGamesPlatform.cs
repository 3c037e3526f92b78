// Stands in for the Google Play Games plugin (GooglePlayGames.PlayGamesPlatform): a social platform where nobody is signed in unless a test sets a user.
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : Local
	{
		static PlayGamesPlatform instance;

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		// Makes Google Play Games the platform behind UnityEngine.Social.
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}
	}
}
