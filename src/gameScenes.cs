/// <summary>
/// The scene GameManager.OwnAwake reads from the loaded scene name. Scenes it does not list (the
/// Loader) keep the default, startup. The "Level" scene starts as selectMenu and becomes level.
/// </summary>
public enum gameScenes
{
	startup,
	mainMenu,
	mapMenu,
	selectMenu,
	level,
	unlockMenu,
	movieIntro,
	luckyDraw
}
