using System.Xml.Serialization;

[XmlRoot("CastleTable")]
public class CastleTable : Table<CastleTableData>
{
    [XmlArray("Castles")]
    [XmlArrayItem("Castle")]
    public CastleTableData[] CastleList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// The castle's row for a castle town object (same ID as its TownObjectTableData).
/// </summary>
public class CastleTableData : BaseProperty
{
}
