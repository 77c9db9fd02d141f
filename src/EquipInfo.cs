using System.Collections.Generic;

/// <summary>
/// One piece of equipment as the server sends it: its table row (table_id) and prefix row, its
/// enchant level and points, the hero wearing it (0 when none), its main option and the sub
/// options gained by enchanting; count is the stack of an attribute stone.
/// </summary>
public class EquipInfo
{
    public int uid;
    public int table_id;
    public int count;
    public int enchant;
    public int enchant_point;
    public int equip_hero_uid;
    public int is_lock;
    public EquipEnum.Rarity equip_rarity;
    public OptionTypeEnum main_option;
    public int main_option_value;
    public int prefix_table_id;
    public int sub_option_count;
    [BsonDictionary]
    public Dictionary<OptionTypeEnum, int> sub_option = new Dictionary<OptionTypeEnum, int>();

    public EquipItemTableData tableData
    {
        get { return Table<EquipItemTableData>.GetProperty(table_id); }
    }

    public EquipItemPrefixTableData prefixTableData
    {
        get { return Table<EquipItemPrefixTableData>.GetProperty(prefix_table_id); }
    }

    public Dictionary<OptionTypeEnum, int> GetSubOptionMap()
    {
        if (sub_option == null)
            sub_option = new Dictionary<OptionTypeEnum, int>();
        return sub_option;
    }
}
