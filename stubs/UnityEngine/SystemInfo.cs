// Stands in for UnityEngine.SystemInfo: facts about the device the game runs on (here: the headless host).
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceModel
		{
			get { return "Headless host"; }
		}
	}
}
