// Stands in for Amazon GameCircle's social platform (GameCircleSocial): nobody is signed in unless a test sets a user.
using UnityEngine.SocialPlatforms;

public class GameCircleSocial : Local
{
	static GameCircleSocial instance;

	public static GameCircleSocial Instance
	{
		get
		{
			if (instance == null)
				instance = new GameCircleSocial();
			return instance;
		}
	}
}
