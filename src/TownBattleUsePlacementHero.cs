/// <summary>
/// Placement hero use outcomes: success at 0, not enough gems at 1, and kMaxUse at 2.
/// </summary>
public enum TownBattleUsePlacementHero
{
	kSuccess,
	kNotEnoughGem,
	kMaxUse
}
