/// <summary>
/// The sound collections AudioManager plays; 0 is no sound (EnemyController tests audioGrunt != 0).
/// </summary>
public enum audioTypes
{
	none,
	animalCheer,
	apeGrunt,
	apeStart,
	axeTreeDouble,
	cageBreak,
	chainsaw,
	confirmDing,
	defeat,
	explosion,
	fanfare,
	foodDrop,
	harp,
	homeTreeBroken,
	instantBanana,
	jackBoost,
	jackCheer,
	jackGrunt,
	jackTimber,
	melonMend,
	mushroomSick,
	pelican,
	playerCollect,
	punchLight,
	throwCoconut,
	treeFall,
	truck,
	unitPickup,
	upgrade,
	waveFinal,
	waveMessage
}
