/// <summary>
/// Phase of the guild battle as the guild battle info reports it.
/// </summary>
public enum GuildBattleState
{
	kWait,
	kRequestIng,
	kStartWait,
	kBattle,
	kEnd,
	kViewMode
}
