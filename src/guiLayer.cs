/// <summary>
/// The layers windows and the button input are moved to: 1 hides, 23 is the fade and loading
/// cover, 25 the normal buttons, 26 the pause menu, 29 and 31 windows over the others, and 40
/// (no real layer) blocks all buttons.
/// </summary>
public enum guiLayer
{
	map = 1,
	settings = 1,
	fakeFade = 23,
	share = 25,
	pauseMenuLevel = 26,
	quitWindow = 29,
	quitWindowOverScores = 31,
	confirm = 31,
	time = 31,
	none = 40
}
