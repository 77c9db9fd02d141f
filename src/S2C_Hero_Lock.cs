/// <summary>
/// Holds a result code and an int is_lock value.
/// </summary>
public class S2C_Hero_Lock
{
    public int result;
    public int is_lock;
}
