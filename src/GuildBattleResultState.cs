/// <summary>
/// Outcome code of a finished guild battle in the reward reply.
/// </summary>
public enum GuildBattleResultState
{
	kNone,
	kWin,
	kLose,
	kDraw
}
