/// <summary>
/// How an attacker's damage lands; dot (damage over time) is the exception, so it is not the
/// default.
/// </summary>
public enum damageTypes
{
	normal,
	dot
}
