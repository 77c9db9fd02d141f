using System.Xml.Serialization;

[XmlRoot("AdvClearPointRewardTable")]
public class AdvClearPointRewardTable : Table<AdvClearPointRewardTableData>
{
    [XmlArray("AdvClearPointRewards")]
    [XmlArrayItem("AdvClearPointReward")]
    public AdvClearPointRewardTableData[] AdvClearPointRewardList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// A reward for the stars gathered in all stages; RewardType is a QuestLobbyUI.StarRewardType.
/// </summary>
public class AdvClearPointRewardTableData : BaseProperty
{
    [XmlAttribute("ConditionAccrueClearPoint")]
    public int ConditionAccrueClearPoint;
    [XmlAttribute("RewardType")]
    public int RewardType;
    [XmlAttribute("RewardID")]
    public int RewardID;
    [XmlAttribute("RewardCount")]
    public int RewardCount;
}
