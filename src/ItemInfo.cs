/// <summary>
/// One item stack (potions, scrolls, materials) as the server sends it; the table row follows
/// item_table_id.
/// </summary>
public class ItemInfo
{
    public int uid;
    public int item_table_id;
    public int stack_count;
    public int enchant;
    /// <summary>Seconds left for an item that runs out (a month package).</summary>
    public int expire_time;

    public ItemTableData tableData
    {
        get { return Table<ItemTableData>.GetProperty(item_table_id); }
    }

    /// <summary>The enchant frame of an item without enchant (global value ItemEnchantLine0).</summary>
    public static string DefaultEnchantGradeSpriteName()
    {
        GlobalTableData globalData = Table<GlobalTableData>.GetProperty("ItemEnchantLine0");
        return globalData != null ? globalData.StringNote : string.Empty;
    }
}
