/// <summary>
/// Carries a single int result code and no other fields.
/// </summary>
public class S2C_FriendRequest
{
    public int result;
}
