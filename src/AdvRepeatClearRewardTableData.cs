/*
 * XML-mapped table of repeat-clear rewards. The table class exposes its DataList as the
 * AdvRepeatClearRewards array. Each row holds a ConditionClearCount and three reward item id and
 * count pairs.
 */
using System.Xml.Serialization;

[XmlRoot("AdvRepeatClearRewardTable")]
public class AdvRepeatClearRewardTable : Table<AdvRepeatClearRewardTableData>
{
    [XmlArray("AdvRepeatClearRewards")]
    [XmlArrayItem("AdvRepeatClearReward")]
    public AdvRepeatClearRewardTableData[] AdvRepeatClearRewardList
    {
        // Get and set go straight to the base DataList, so the serializer reads and fills the
        // table's rows directly.
        get { return DataList; }
        set { DataList = value; }
    }
}

public class AdvRepeatClearRewardTableData : BaseProperty
{
    [XmlAttribute("ConditionClearCount")]
    public int ConditionClearCount;
    [XmlAttribute("Reward1_ItemID")]
    public int Reward1_ItemID;
    [XmlAttribute("Reward1_Count")]
    public int Reward1_Count;
    [XmlAttribute("Reward2_ItemID")]
    public int Reward2_ItemID;
    [XmlAttribute("Reward2_Count")]
    public int Reward2_Count;
    [XmlAttribute("Reward3_ItemID")]
    public int Reward3_ItemID;
    [XmlAttribute("Reward3_Count")]
    public int Reward3_Count;
}
