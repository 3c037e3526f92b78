/// <summary>
/// The windows GuiManager.CreateUpgradePortrait gives a portrait to (kind objectKinds.window).
/// </summary>
public enum windowTypes
{
	upgradeConfirm,
	popupConfirm,
	endlessQuestion
}
