/// <summary>
/// The achievements AchieveManager.CheckAStatus checks by number; 0 is the tutorial one.
/// </summary>
public enum achievementTypes
{
	tShield = 0,
	upgradeAll = 7,
	collectAll = 12,
	fivePercentUnlockAnimal = 13
}
