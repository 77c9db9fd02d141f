/// <summary>
/// Holds hero_uid and is_lock, both of them ints.
/// </summary>
public class C2S_Hero_Lock
{
    public int hero_uid;
    public int is_lock;
}
