/// <summary>
/// The shop category of an item (SManager.sData "cat", ButtonController.sCat): the first three
/// are the shop tabs in order (PrefabManager.sTabsControllers), then acorn and leaf packs.
/// </summary>
public enum Scat
{
	i = 0,
	u = 1,
	s = 2,
	a = 3,
	l = 4
}
