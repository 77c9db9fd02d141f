/// <summary>
/// Where a collect event's items are gathered.
/// </summary>
public enum EventGatherType
{
	kNone,
	kAdventure
}
