/// <summary>
/// Holds the hero_uid and skill_table_id ints.
/// </summary>
public class C2S_Hero_Skill_Upgrade
{
    public int hero_uid;
    public int skill_table_id;
}
