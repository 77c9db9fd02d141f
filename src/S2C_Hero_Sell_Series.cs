/// <summary>
/// Carries only an int result code and nothing more.
/// </summary>
public class S2C_Hero_Sell_Series
{
    public int result;
}
