/// <summary>
/// Holds a single int result code and no skill data.
/// </summary>
public class S2C_Hero_Skill_Change
{
    public int result;
}
