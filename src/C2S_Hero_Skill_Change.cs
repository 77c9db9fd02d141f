/// <summary>
/// Carries a uid and an array of skill_ids.
/// </summary>
public class C2S_Hero_Skill_Change
{
    public int uid;
    public int[] skill_ids;
}
