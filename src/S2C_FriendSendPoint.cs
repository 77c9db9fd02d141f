/// <summary>
/// Holds only an int result code, no point amounts.
/// </summary>
public class S2C_FriendSendPoint
{
    public int result;
}
