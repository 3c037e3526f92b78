/// <summary>
/// DataManager.language; English is 0 (GameManager compares the language with 0).
/// </summary>
public enum languages
{
	en = 0,
	cn = 1
}
