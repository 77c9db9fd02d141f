/// <summary>
/// Whose castles the guild battle map shows.
/// </summary>
public enum GuildBattleUIDeployState
{
	kMyGuild,
	kEnemyGuild
}
