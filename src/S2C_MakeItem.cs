/// <summary>
/// Holds a result code with a table ID, a table type and a prefix ID.
/// </summary>
public class S2C_MakeItem
{
    public int result;
    public int make_item_table_id;
    public int table_type;
    public int prefix_id;
}
