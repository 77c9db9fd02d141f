/// <summary>
/// Request body that AssessmentUI fills with the hero table id to look up.
/// </summary>
public class C2S_Book_Hero_Assess_Data
{
    public int hero_table_id;
}
