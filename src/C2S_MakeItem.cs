/// <summary>
/// Holds one make_item_table_id int as its only field.
/// </summary>
public class C2S_MakeItem
{
    public int make_item_table_id;
}
