/*
 * Maps the equipment prefix table's XML onto the base table's DataList. Each row gives a prefix
 * text plus one option type and value, which OptionTexts shows and GetHeroEquipOptionMap adds to a
 * hero's sums.
 */
using System.Xml.Serialization;

[XmlRoot("EquipItemPrefixTable")]
public class EquipItemPrefixTable : Table<EquipItemPrefixTableData>
{
    [XmlArray("EquipItemPrefixs")]
    [XmlArrayItem("EquipItemPrefix")]
    public EquipItemPrefixTableData[] EquipItemPrefixList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class EquipItemPrefixTableData : BaseProperty
{
    [XmlAttribute("Prefix_Text")]
    public string Prefix_Text = string.Empty;
    [XmlAttribute("Attribute_Type")]
    public OptionTypeEnum Attribute_Type;
    [XmlAttribute("Attribute_Stat")]
    public int Attribute_Stat;
}
