/// <summary>
/// Start outcomes, with kSuccess at 0, then a full room or an invalid session.
/// </summary>
public enum PAStartResult
{
	kSuccess,
	kPvpRoomFull,
	kInvalidSession
}
