/*
 * Deserializes the guild contribution reward table, one row per contribution band with its reward
 * item, amount and text; GuildContributionRewardList hands the inherited DataList to
 * XmlSerializer.
 */
using System.Xml.Serialization;

[XmlRoot("GuildContributionRewardTable")]
public class GuildContributionRewardTable : Table<GuildContributionRewardTableData>
{
    [XmlArray("GuildContributionRewards")]
    [XmlArrayItem("GuildContributionReward")]
    public GuildContributionRewardTableData[] GuildContributionRewardList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class GuildContributionRewardTableData : BaseProperty
{
    /// <summary>
    /// Contribution_Min and Contribution_Max bound the band this row covers.
    /// </summary>
    [XmlAttribute("Contribution_Min")]
    public int Contribution_Min;
    [XmlAttribute("Contribution_Max")]
    public int Contribution_Max;
    [XmlAttribute("Item_ID1")]
    public int Item_ID1;
    [XmlAttribute("Item_Amount1")]
    public int Item_Amount1;
    [XmlAttribute("Reword_Text")]
    public string Reword_Text = string.Empty;
}
