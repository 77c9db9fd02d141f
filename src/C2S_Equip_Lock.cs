/// <summary>
/// Holds a uid and an is_lock value, both of them ints.
/// </summary>
public class C2S_Equip_Lock
{
    public int uid;
    public int is_lock;
}
