/// <summary>
/// Reply whose result TownBattleManager treats as success only when it is 0.
/// </summary>
public class S2C_Guild_Battle_Town_PlayStart
{
    public int result;
}
