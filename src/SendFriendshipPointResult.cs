/// <summary>
/// Outcome of sending friendship points: kSuccess at 0 or kWaitTime at 1.
/// </summary>
public enum SendFriendshipPointResult
{
	kSuccess,
	kWaitTime
}
