/// <summary>
/// Carries only an int result code; no friend data.
/// </summary>
public class S2C_FriendDelete
{
    public int result;
}
