/// <summary>
/// Has no fields; an instance of it holds nothing.
/// </summary>
public class C2S_FriendList
{
}
