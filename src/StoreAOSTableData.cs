using System.Xml.Serialization;

[XmlRoot("StoreAOSTable")]
public class StoreAOSTable : Table<StoreAOSTableData>
{
    [XmlArray("StoreAOSs")]
    [XmlArrayItem("StoreAOS")]
    public StoreAOSTableData[] StoreAOSList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// A shop product of the Android shop, with the store's product IDs.
/// </summary>
public class StoreAOSTableData : StoreBaseTableData
{
    [XmlAttribute("Stove_ID")]
    public string Stove_ID = string.Empty;
    [XmlAttribute("Stove_ID_Live")]
    public string Stove_ID_Live = string.Empty;
}
