/// <summary>
/// Carries the friend_user_uid string as its only field.
/// </summary>
public class C2S_FriendDelete
{
    public string friend_user_uid;
}
