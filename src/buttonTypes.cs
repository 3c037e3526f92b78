/// <summary>
/// What a ButtonController does when it is released. Buttons given no type keep none.
/// </summary>
public enum buttonTypes
{
	none,
	unit,
	action,
	unitSelect,
	unitDeSelect,
	actionSelect,
	actionDeSelect,
	selectBack,
	selectContinue,
	buySlot,
	levelSelect,
	upgradeSelect,
	sItem,
	aItem
}
