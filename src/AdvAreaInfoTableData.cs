using System.Xml.Serialization;

[XmlRoot("AdvAreaInfoTable")]
public class AdvAreaInfoTable : Table<AdvAreaInfoTableData>
{
    [XmlArray("AdvAreaInfos")]
    [XmlArrayItem("AdvAreaInfo")]
    public AdvAreaInfoTableData[] AdvAreaInfoList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// One adventure area; its ID is the area number (AdvStageTableData.AreaType).
/// </summary>
public class AdvAreaInfoTableData : BaseProperty
{
    [XmlAttribute("OpenHardText")]
    public string OpenHardText = string.Empty;
    [XmlAttribute("OpenHellText")]
    public string OpenHellText = string.Empty;
}
