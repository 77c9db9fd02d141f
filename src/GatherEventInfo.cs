/// <summary>
/// A running collect event: the item gathered and how many the player holds.
/// </summary>
public class GatherEventInfo
{
	public int event_id;
	public int gather_type;
	public int gather_item_table_id;
	public int gather_count;
	public long end_time;
}
