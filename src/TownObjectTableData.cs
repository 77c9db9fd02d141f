/*
 * Loads town object grades from XML, one TownObject element per building type and grade, each
 * value read from an attribute of the same name. TownCastleInfoUI uses HP, Defense, HighRankID,
 * UpTime, UpJewelCount and the model fields. TownInfoUI shows Grade and MaxKeep, and TownInfo
 * finds buildings by TownObjectType and MakeItem.
 */
using System.Xml.Serialization;

[XmlRoot("TownObjectTable")]
public class TownObjectTable : Table<TownObjectTableData>
{
    /// <summary>
    /// Rows sit inside a TownObjects element and are stored in the base table's DataList.
    /// </summary>
    [XmlArray("TownObjects")]
    [XmlArrayItem("TownObject")]
    public TownObjectTableData[] TownObjectList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// One town object of one grade. It makes MakeCount of MakeItem every MakeCycle (1/100 s);
/// upgrading to HighRankID costs UpMoneyCount of UpMoneyID and takes UpTime (1/100 s).
/// </summary>
public class TownObjectTableData : BaseProperty
{
    [XmlAttribute("TownObjectType")]
    public TownObjectTypeEnum TownObjectType;
    [XmlAttribute("Grade")]
    public int Grade;
    [XmlAttribute("DataCode")]
    public string DataCode = string.Empty;
    [XmlAttribute("IconID")]
    public string IconID = string.Empty;
    /// <summary>
    /// Missing attributes keep these defaults, so a row without UIScale is shown at scale 1.
    /// </summary>
    [XmlAttribute("UIScale")]
    public float UIScale = 1f;
    [XmlAttribute("HP")]
    public int HP;
    [XmlAttribute("Defense")]
    public int Defense;
    [XmlAttribute("MakeItem")]
    public int MakeItem;
    [XmlAttribute("MakeCount")]
    public int MakeCount;
    [XmlAttribute("MakeCycle")]
    public int MakeCycle;
    [XmlAttribute("MakeKeep")]
    public int MakeKeep;
    [XmlAttribute("MaxKeep")]
    public int MaxKeep;
    [XmlAttribute("UpMoneyID")]
    public int UpMoneyID;
    [XmlAttribute("UpMoneyCount")]
    public int UpMoneyCount;
    /// <summary>
    /// TownCastleInfoUI divides this by 100 to get seconds when pricing an instant finish.
    /// </summary>
    [XmlAttribute("UpTime")]
    public int UpTime;
    [XmlAttribute("HighRankID")]
    public int HighRankID;
    [XmlAttribute("UpJewelCount")]
    public int UpJewelCount;
}
