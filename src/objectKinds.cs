/// <summary>
/// The kinds GameManager.PrepareObject/AddObject/RemoveObject pool objects by (unit 0, enemy 1,
/// pickup 2, bullet 4, action 8), and the kinds of the shop and unlock buttons: 11 is a special
/// unlock (GalleryManager), 12 an unlock item and 15 a power-up (SManager.Ba).
/// </summary>
public enum objectKinds
{
	unit = 0,
	enemy = 1,
	pickup = 2,
	bullet = 4,
	action = 8,
	sUnlock = 12,
	powerup = 15,
	window = 16,
	smiley = 17
}
