/// <summary>
/// Reply to sending or recalling support heroes and to choosing the guarded building.
/// </summary>
public class S2C_Guild_Support_Change
{
    public int result;
}
