using System.Xml.Serialization;

[XmlRoot("CostumeTable")]
public class CostumeTable : Table<CostumeTableData>
{
    [XmlArray("Costumes")]
    [XmlArrayItem("Costume")]
    public CostumeTableData[] CostumeList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// A hero's costume: its prefab, and the stats it adds (AttributeType and AtrributeStat are
/// whitespace-separated lists of the same length).
/// </summary>
public class CostumeTableData : BaseProperty
{
    [XmlAttribute("HeroID")]
    public int HeroID;
    [XmlAttribute("CostumePrefab")]
    public string CostumePrefab = string.Empty;
    [XmlAttribute("IconID")]
    public string IconID = string.Empty;
    [XmlAttribute("AttributeType")]
    public OptionTypeEnum[] AttributeType = new OptionTypeEnum[0];
    [XmlAttribute("AtrributeStat")]
    public int[] AtrributeStat = new int[0];

    /// <summary>
    /// The option rows of AttributeType, in the same order as AtrributeStat.
    /// </summary>
    [XmlIgnore]
    public OptionTableData[] AttributeData
    {
        get { return System.Array.ConvertAll(AttributeType, type => OptionTable.GetPropertyFromOptionType(type)); }
    }

    /// <summary>
    /// The sum of the costume's stats of this option type.
    /// </summary>
    public int GetOptionPointWithType(OptionTypeEnum optionType)
    {
        int point = 0;
        for (int i = 0; i < AttributeType.Length && i < AtrributeStat.Length; i++)
        {
            if (AttributeType[i] == optionType)
                point += AtrributeStat[i];
        }
        return point;
    }
}
