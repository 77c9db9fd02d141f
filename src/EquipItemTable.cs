using System.Xml.Serialization;

[XmlRoot("EquipItemTable")]
public class EquipItemTable : Table<EquipItemTableData>
{
    [XmlArray("EquipItems")]
    [XmlArrayItem("EquipItem")]
    public EquipItemTableData[] EquipItemList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// One equipment (or attribute stone: SlotNumber is an EquipEnum.Place, AttributeID its
/// AttributeTableData row). Star is its grade.
/// </summary>
public class EquipItemTableData : BaseProperty
{
    [XmlAttribute("Icon_Name")]
    public string Icon_Name = string.Empty;
    [XmlAttribute("ItemType")]
    public ItemTypeEnum ItemType;
    [XmlAttribute("SlotNumber")]
    public int SlotNumber;
    [XmlAttribute("Star")]
    public int Star;
    [XmlAttribute("Rare")]
    public EquipEnum.Rarity Rare;
    [XmlAttribute("Set_ID")]
    public int Set_ID;
    [XmlAttribute("AttributeID")]
    public int AttributeID;

    public const string AttrIconDefault = "attribute_none";

    /// <summary>
    /// The back sprite of an attribute icon of this grade.
    /// </summary>
    public static string AttrIconBackName(int grade)
    {
        return string.Format("attribute_grade{0:00}", grade);
    }
}
