/*
 * Deserializes the guild rank reward table, one row per rank band with one reward item, its amount
 * and a text, through the inherited DataList.
 */
using System.Xml.Serialization;

[XmlRoot("GuildRankRewardTable")]
public class GuildRankRewardTable : Table<GuildRankRewardTableData>
{
    [XmlArray("GuildRankRewards")]
    [XmlArrayItem("GuildRankReward")]
    public GuildRankRewardTableData[] GuildRankRewardList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class GuildRankRewardTableData : BaseProperty
{
    /// <summary>
    /// Rank_Min and Rank_Max give the band of ranks this row rewards.
    /// </summary>
    [XmlAttribute("Rank_Min")]
    public int Rank_Min;
    [XmlAttribute("Rank_Max")]
    public int Rank_Max;
    [XmlAttribute("Item_ID1")]
    public int Item_ID1;
    [XmlAttribute("Item_Amount1")]
    public int Item_Amount1;
    [XmlAttribute("Reword_Text")]
    public string Reword_Text = string.Empty;
}
