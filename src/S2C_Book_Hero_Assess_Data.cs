/// <summary>
/// What players wrote about a hero kind, with its average score.
/// </summary>
public class S2C_Book_Hero_Assess_Data
{
    public int result;
    public int hero_table_id;
    public float score;
    public HeroAssessInfo[] assess_list;
}
