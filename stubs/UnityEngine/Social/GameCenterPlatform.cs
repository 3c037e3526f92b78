// Stands in for the engine's Game Center platform (UnityEngine.SocialPlatforms.GameCenter): the local platform under Game Center's name.
namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform : Local
	{
	}
}
