/// <summary>
/// One town building as the server sends it; the table row follows table_id.
/// </summary>
public class TownObjectInfo
{
	public int uid;
	public int table_id;
	public int town_place_index;
	public int save_point;
	public int current_make_point;
	public int build_end_time_seconds;

	public TownObjectTableData tableData
	{
		get { return Table<TownObjectTableData>.GetProperty(table_id); }
	}
}
