using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// Season rank rewards of the PvP battles (BattleType 0 team, 1 arena). A row gives a reward
/// either to a range of ranks (RankCheckType 0) or to a range of top percentages (RankCheckType 1),
/// inclusive on both ends.
/// </summary>
[XmlRoot("PvPRankRewardtable")]
public class PvPRankRewardtable : Table<PvPRankRewardtableData>
{
    [XmlArray("PvPRankRewards"), XmlArrayItem("PvPRankReward")]
    public PvPRankRewardtableData[] PvPRankRewardData
    {
        get { return DataList; }
        set { DataList = value; }
    }

    public static List<PvPRankRewardtableData> GetPvPRankGroupList(int type, int group)
    {
        return m_table.FindAll(val => val.BattleType == type && val.RankGroup == group);
    }

    /// <summary>
    /// The first row of the battle type, in table order, whose rank range holds the rank or whose
    /// percentage range holds rankPer; null when none does.
    /// </summary>
    public static PvPRankRewardtableData GetRewardData(int rank, float rankPer, int type)
    {
        return m_table.Find(val => val.BattleType == type
            && (val.RankCheckType == 0 ? val.MinRanking <= rank && rank <= val.MaxRanking
                                       : val.MinRanking <= rankPer && rankPer <= val.MaxRanking));
    }
}
