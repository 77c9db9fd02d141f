using System.Xml.Serialization;

[XmlRoot("AdvRewardTable")]
public class AdvRewardTable : Table<AdvRewardTableData>
{
    [XmlArray("AdvRewards")]
    [XmlArrayItem("AdvReward")]
    public AdvRewardTableData[] AdvRewardList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// A stage's first-clear reward; its ID is the stage's ID.
/// </summary>
public class AdvRewardTableData : BaseProperty
{
    [XmlAttribute("FirstRewardItemID")]
    public int FirstRewardItemID;
    [XmlAttribute("FirstRewardItemCount")]
    public int FirstRewardItemCount;
}
