/// <summary>
/// The map pop-ups of GuiManager.PopUpShow; the names are part of their PlayerPrefs keys.
/// </summary>
public enum popUpTypes
{
	facebook = 0,
	rate = 1,
	unit = 2,
	version = 3
}
