/// <summary>
/// Carries one string, friend_request_user_uid, and nothing more.
/// </summary>
public class C2S_FriendRequest
{
    public string friend_request_user_uid;
}
