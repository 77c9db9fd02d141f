/// <summary>
/// Town battle play start outcomes, with kSuccess at 0 and resource shortages from 1 to 3.
/// </summary>
public enum TownBattlePlayStartResult
{
	kSuccess,
	kNotEnoughPP,
	kNotEnoughBuff,
	kNotEnoughGold
}
