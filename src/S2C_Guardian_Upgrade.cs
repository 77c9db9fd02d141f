/// <summary>
/// Holds a result code and one int table_id.
/// </summary>
public class S2C_Guardian_Upgrade
{
    public int result;
    public int table_id;
}
