/// <summary>
/// Holds a result code, an equipment uid and an int is_lock value.
/// </summary>
public class S2C_Equip_Lock
{
    public int result;
    public int uid;
    public int is_lock;
}
