/// <summary>
/// One guardian the player owns, as the guardian list sends it; the table row follows table_id.
/// </summary>
public class GuardianInfo
{
	public int table_id;
	public int level;

	public GuardianTableData _tableData
	{
		get { return Table<GuardianTableData>.GetProperty(table_id); }
	}
}
