/// <summary>
/// Holds a result code and a single FriendInfo record.
/// </summary>
public class S2C_FriendFind
{
    public int result;
    public FriendInfo friend_data;
}
