/// <summary>
/// Town battle start outcomes. kNotFoundEnemy is set explicitly to 3, so no member here has the
/// value 2.
/// </summary>
public enum TownBattleStartResult
{
	kSuccess,
	kNotEnoughPP,
	kNotFoundEnemy = 3
}
