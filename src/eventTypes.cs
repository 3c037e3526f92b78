/// <summary>
/// Map levels by their index in DataManager.levelDataList, where the path forks after the first
/// levels (GuiManager.UpgradeTooltip).
/// </summary>
public enum eventTypes
{
	tikiUnlock = 2,
	triangleTaskUnlock = 3,
	firePitPoolTask = 4,
	anthillTask = 5
}
