/// <summary>
/// Arena buff outcome with a single member, SUCCESS, at 0.
/// </summary>
public enum PvpArenaGetBuffResult
{
	SUCCESS
}
