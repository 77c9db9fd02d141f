using System.Xml.Serialization;

[XmlRoot("ItemTable")]
public class ItemTable : Table<ItemTableData>
{
    [XmlArray("Items")]
    [XmlArrayItem("Item")]
    public ItemTableData[] ItemList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// One item (currency, material, potion, scroll, box...), by ItemType.
/// </summary>
public class ItemTableData : BaseProperty
{
    [XmlAttribute("IconID")]
    public string IconID = string.Empty;
    [XmlAttribute("ItemType")]
    public ItemTypeEnum ItemType;
    [XmlAttribute("Grade")]
    public int Grade;
    [XmlAttribute("ToolTip")]
    public string ToolTip = string.Empty;
    [XmlAttribute("OptionType_1")]
    public OptionTypeEnum OptionType_1;
    [XmlAttribute("OptionPoint_1")]
    public int OptionPoint_1;
    [XmlAttribute("OptionEnchantPoint_1")]
    public int OptionEnchantPoint_1;

    /// <summary>
    /// What a scroll of this item adds to an option type at the given enchant: OptionPoint_1 plus
    /// OptionEnchantPoint_1 per enchant; 0 for other types.
    /// </summary>
    public int GetOptionPointWithType(OptionTypeEnum optionType, int enchant)
    {
        if (OptionType_1 != optionType)
            return 0;
        return OptionPoint_1 + OptionEnchantPoint_1 * enchant;
    }
}
