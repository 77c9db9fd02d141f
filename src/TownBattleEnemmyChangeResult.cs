/// <summary>
/// Enemy change outcome: kSuccess at 0 or kNotEnoughGold at 1.
/// </summary>
public enum TownBattleEnemmyChangeResult
{
	kSuccess,
	kNotEnoughGold
}
