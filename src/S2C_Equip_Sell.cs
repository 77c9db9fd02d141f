/// <summary>
/// Holds a result code and an array of equipment uids.
/// </summary>
public class S2C_Equip_Sell
{
    public int result;
    public int[] uids;
}
