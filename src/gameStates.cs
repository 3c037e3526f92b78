/// <summary>
/// A level is not yet running until GameManager.RunLevel starts it, so the default is none.
/// </summary>
public enum gameStates
{
	none,
	running,
	finished
}
