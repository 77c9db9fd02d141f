/// <summary>
/// kNone: the guild has no battle on record.
/// </summary>
public enum GuildBattleResult
{
	kNone
}
