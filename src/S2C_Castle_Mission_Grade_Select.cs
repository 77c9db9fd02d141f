/// <summary>
/// Carries a single int result field and no other data.
/// </summary>
public class S2C_Castle_Mission_Grade_Select
{
    public int result;
}
