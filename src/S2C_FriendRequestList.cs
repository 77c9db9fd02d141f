/// <summary>
/// Holds a result code and an array of FriendInfo request entries.
/// </summary>
public class S2C_FriendRequestList
{
    public int result;
    public FriendInfo[] friend_request_list;
}
