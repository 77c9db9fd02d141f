/*
 * Row type read from XML. Each public field takes the attribute of the same name, and a missing
 * attribute leaves its int at zero, so a row without a reward reads item 0, count 0.
 */
using System.Xml.Serialization;

/// <summary>
/// One season rank reward row of PvPRankRewardtable.
/// </summary>
public class PvPRankRewardtableData : BaseProperty
{
    [XmlAttribute("BattleType")]
    public int BattleType;
    [XmlAttribute("RankGroup")]
    public int RankGroup;
    [XmlAttribute("RankCheckType")]
    public int RankCheckType;
    [XmlAttribute("MinRanking")]
    public int MinRanking;
    [XmlAttribute("MaxRanking")]
    public int MaxRanking;
    [XmlAttribute("RewardItemID_1")]
    public int RewardItemID_1;
    [XmlAttribute("RewardItemCount_1")]
    public int RewardItemCount_1;
}
