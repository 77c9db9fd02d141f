/// <summary>
/// TownBattleManager reads this reply as a TownBattlePlayStartResult, and first checks daily
/// replies for kNotEnoughPP.
/// </summary>
public class S2C_Town_Battle_PlayStart
{
    public int result;
}
