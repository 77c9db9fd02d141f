/// <summary>
/// Holds a result code and an array of FriendInfo entries.
/// </summary>
public class S2C_RecommandFriendList
{
    public int result;
    public FriendInfo[] find_friend_list;
}
