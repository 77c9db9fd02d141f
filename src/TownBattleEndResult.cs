/// <summary>
/// Town battle end outcomes. Values 0 to 3 run in order, and the auth key errors start at 101.
/// </summary>
public enum TownBattleEndResult
{
	kSuccess,
	kFail,
	kInvalidSession,
	kHack,
	kNotAuthKey = 101,
	kDifferentAuthKey
}
