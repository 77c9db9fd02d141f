/// <summary>
/// Holds a result code plus a skill table ID and grade.
/// </summary>
public class S2C_Hero_Skill_Upgrade
{
    public int result;
    public int skill_table_id;
    public int skill_grade;
}
