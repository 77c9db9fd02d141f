/// <summary>
/// The town found for a raid (also the reply to an enemy change and to a revenge): its owner,
/// buildings and guardians, and the trophies a win or a loss moves.
/// </summary>
public class S2C_Town_Battle_Start
{
    public int result;
    public string auth_key;
    public string enemy_user_uid;
    public string nickname;
    public int level;
    public int town_table_id;
    public int grade_table_id;
    public int defence_win_count;
    public int defence_lose_count;
    public int win_trophy;
    public int lose_trophy;
    public TownObjectInfo[] town_objects;
    public GuardianInfo[] guardians;
}
