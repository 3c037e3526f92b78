/// <summary>
/// The material an attacker is tinted with (GameManager.GetAttackColors).
/// </summary>
public enum attackColors
{
	red,
	blue,
	green,
	orange,
	truck
}
