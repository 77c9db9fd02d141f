/// <summary>
/// Carries a single grade_id value and no other fields.
/// </summary>
public class C2S_Castle_Mission_Grade_Select
{
    public int grade_id;
}
