/// <summary>
/// Has no fields; an instance of it holds nothing at all.
/// </summary>
public class C2S_FriendRequestList
{
}
