/// <summary>
/// The currency of a shop item (SManager.sData "curr", read back as an int): hard is real money,
/// soft is acorns (GuiManager.sItemAmountCheck shows curr 1 prices as plain numbers).
/// </summary>
public static class Curr
{
	public const int hard = 0;
	public const int soft = 1;
}
