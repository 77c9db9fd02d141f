/// <summary>
/// Team PvP end outcomes. Values 0 to 2 run in order, and the auth key errors start at 101.
/// </summary>
public enum PvpTeamEnd
{
	kSuccess,
	kInvalidSession,
	kAbusing,
	kNotAuthKey = 101,
	kDifferentAuthKey
}
