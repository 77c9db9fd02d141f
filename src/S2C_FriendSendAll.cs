/// <summary>
/// Carries only an int result code, with no per-friend data.
/// </summary>
public class S2C_FriendSendAll
{
    public int result;
}
