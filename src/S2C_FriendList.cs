/// <summary>
/// Holds a result code and an array of FriendInfo records.
/// </summary>
public class S2C_FriendList
{
    public int result;
    public FriendInfo[] friend_list;
}
