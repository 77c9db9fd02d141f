/// <summary>
/// Outcome of sending to all friends: kSuccess at 0 or kFail at 1.
/// </summary>
public enum SendFriendAllResult
{
	kSuccess,
	kFail
}
