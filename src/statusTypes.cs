/// <summary>
/// A level's "status" in DataManager.levelDataList: 0 not yet cleared.
/// </summary>
public enum statusTypes
{
	locked = 0
}
