/// <summary>
/// Holds a result code and a single equipment uid.
/// </summary>
public class S2C_Equip_Sell_One
{
    public int result;
    public int uid;
}
