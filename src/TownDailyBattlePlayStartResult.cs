/// <summary>
/// Daily battle play start outcome: kSuccess at 0 or kNotEnoughPP at 1.
/// </summary>
public enum TownDailyBattlePlayStartResult
{
	kSuccess,
	kNotEnoughPP
}
