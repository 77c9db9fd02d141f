/// <summary>
/// Carries only an int result code, no new inventory size.
/// </summary>
public class S2C_Hero_Inven_Extend
{
    public int result;
}
