/// <summary>
/// Outcome codes of a guild battle start; only kSuccess starts the battle.
/// </summary>
public enum GuildBattleStartResult
{
	kSuccess,
	kAttackCountOver,
	kNotFoundEnemy,
	kViewMode
}
