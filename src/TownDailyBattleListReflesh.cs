/// <summary>
/// Daily battle list refresh outcomes, with kSuccess at 0 and three failure codes after it.
/// </summary>
public enum TownDailyBattleListReflesh
{
	kSuccess,
	kNotEnoughGem,
	kAllClear,
	kNotReflesh
}
