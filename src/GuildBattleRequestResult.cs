/// <summary>
/// 0 to 2; the reply handler reads 3 (no guild master) as a plain number.
/// </summary>
public enum GuildBattleRequestResult
{
	kSuccess,
	kFail,
	kMemberLack
}
