/// <summary>
/// Holds the uid_confirm and uid_remove ints.
/// </summary>
public class C2S_Hero_Mix_Confirm
{
    public int uid_confirm;
    public int uid_remove;
}
