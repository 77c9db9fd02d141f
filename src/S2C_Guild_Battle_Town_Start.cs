/// <summary>
/// The enemy guild member's castle found for a guild battle: owner, buildings, guardians, the
/// heroes sent to support it and the stars already taken from it.
/// </summary>
public class S2C_Guild_Battle_Town_Start
{
    public int guild_battle_start_result;
    public string auth_key;
    public string nickname;
    public int town_table_id;
    public int defence_win_count;
    public int defence_lose_count;
    public int star_count;
    public TownObjectInfo[] town_objects;
    public GuardianInfo[] guardians;
    public S2C_Guild_Support_Info.Dispatch_Hero[] support_hero;
}
