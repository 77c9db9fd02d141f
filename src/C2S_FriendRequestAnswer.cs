/// <summary>
/// Pairs a request_user_uid string with a boolean answer.
/// </summary>
public class C2S_FriendRequestAnswer
{
    public string request_user_uid;
    public bool answer;
}
