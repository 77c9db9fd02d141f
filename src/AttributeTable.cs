using System.Xml.Serialization;

[XmlRoot("AttributeTable")]
public class AttributeTable : Table<AttributeTableData>
{
    [XmlArray("Attributes")]
    [XmlArrayItem("Attribute")]
    public AttributeTableData[] AttributeList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// An attack attribute and grade. Row 0 is no attribute. The Defense lists give, by the
/// defender's attribute grade, the damage rate in 1/10000 that this attacker deals to that
/// attribute (whitespace-separated lists).
/// </summary>
public class AttributeTableData : BaseProperty
{
    [XmlAttribute("IconID")]
    public string IconID = string.Empty;
    [XmlAttribute("AttackAttributeType")]
    public OptionTypeEnum AttackAttributeType;
    [XmlAttribute("AttackAttributeGrade")]
    public int AttackAttributeGrade;
    [XmlAttribute("DefenseNothing")]
    public int DefenseNothing;
    [XmlAttribute("DefenseTree")]
    public int[] DefenseTree = new int[0];
    [XmlAttribute("DefenseFire")]
    public int[] DefenseFire = new int[0];
    [XmlAttribute("DefenseLight")]
    public int[] DefenseLight = new int[0];
    [XmlAttribute("DefenseDark")]
    public int[] DefenseDark = new int[0];
    [XmlAttribute("DefenseWater")]
    public int[] DefenseWater = new int[0];

    public static AttributeTableData GetProperty(int id)
    {
        return Table<AttributeTableData>.GetProperty(id);
    }
}
