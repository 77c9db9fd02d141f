/// <summary>
/// No fields; CastleBattleUI sends a fresh instance to request the daily reward.
/// </summary>
public class C2S_Town_Daily_Battle_Get_Reward
{
}
