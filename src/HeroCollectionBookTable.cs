using System.Xml.Serialization;

[XmlRoot("HeroCollectionBookTable")]
public class HeroCollectionBookTable : Table<HeroCollectionBookTableData>
{
    [XmlArray("HeroCollectionBooks")]
    [XmlArrayItem("HeroCollectionBook")]
    public HeroCollectionBookTableData[] HeroCollectionBookList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// The GroupType of the book row that holds this hero, or -1 when no row does.
    /// </summary>
    public static int GetGroupType(int heroID)
    {
        HeroCollectionBookTableData data = m_table.Find(row => System.Array.IndexOf(row._CharacterID, heroID) >= 0);
        return data != null ? data.GroupType : -1;
    }
}

/// <summary>
/// A picture book entry: the heroes of one evolution line (CharacterID, a whitespace-separated
/// list of hero IDs, MaxCount of them) in a tab (GroupType) and sub group.
/// </summary>
public class HeroCollectionBookTableData : BaseProperty
{
    [XmlAttribute("GroupType")]
    public int GroupType;
    [XmlAttribute("SubGroupType")]
    public int SubGroupType;
    [XmlAttribute("SubName")]
    public string SubName = string.Empty;
    [XmlAttribute("MaxCount")]
    public int MaxCount;
    [XmlAttribute("UIScale")]
    public float UIScale = 100f;
    [XmlAttribute("Offset_Y")]
    public float Offset_Y;
    [XmlAttribute("CharacterID")]
    public int[] CharacterID = new int[0];

    public int[] _CharacterID
    {
        get { return CharacterID; }
    }
}
