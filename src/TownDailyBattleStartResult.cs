/// <summary>
/// Daily battle start outcomes. kAreayTownBattlePlaying is set explicitly to 3, so the value 2 is
/// skipped.
/// </summary>
public enum TownDailyBattleStartResult
{
	kSuccess,
	kNotEnoughPP,
	kAreayTownBattlePlaying = 3
}
