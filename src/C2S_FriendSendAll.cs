/// <summary>
/// Has no fields; an instance carries no values.
/// </summary>
public class C2S_FriendSendAll
{
}
