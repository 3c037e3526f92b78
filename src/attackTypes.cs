/// <summary>
/// How a lumberjack attacks: up close or by shooting.
/// </summary>
public enum attackTypes
{
	melee,
	ranged
}
