/// <summary>
/// Result codes of a friend name search, cast from the reply's result.
/// </summary>
public enum FriendFindResult
{
	kSuccess,
	kNotFound,
	kAlreadyFriend,
	kUnKnownErr
}
