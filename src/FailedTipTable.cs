/*
 * Reads FailedTips/FailedTip XML elements into rows kept in the inherited DataList. Each row holds
 * a tip number plus title, image, description and position text, taken as plain attribute values
 * with no parsing or lookup here.
 */
using System.Xml.Serialization;

[XmlRoot("FailedTipTable")]
public class FailedTipTable : Table<FailedTipTableData>
{
    [XmlArray("FailedTips")]
    [XmlArrayItem("FailedTip")]
    public FailedTipTableData[] FailedTipList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class FailedTipTableData : BaseProperty
{
#region xml Parsing variable
    [XmlAttribute("TipNumber")]
    public int TipNumber;

    [XmlAttribute("Title")]
    public string Title;

    [XmlAttribute("Image")]
    public string Image;

    [XmlAttribute("Description")]
    public string Description;

    [XmlAttribute("PositionInfo")]
    public string PositionInfo;
#endregion
}
