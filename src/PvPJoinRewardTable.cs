/*
 * Loads join-count reward rows from XML and looks them up by BattleType. One query returns every
 * row of a type. The other returns the first row of that type whose join-count range contains a
 * given count.
 */
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("PvPJoinRewardTable")]
public class PvPJoinRewardTable : Table<PvPJoinRewardTableData>
{
    [XmlArray("PvPJoinRewards"), XmlArrayItem("PvPJoinReward")]
    public PvPJoinRewardTableData[] PvPJointRewardData
    {
        get
        {
            return DataList;
        }
        set
        {
            DataList = value;
        }
    }

    public static List<PvPJoinRewardTableData> GetPvPJoinCountList(int type)
    {
        return m_table.FindAll(delegate (PvPJoinRewardTableData val) { return val.BattleType == type; });
    }

    public static PvPJoinRewardTableData GetPvPJoinData(int type, int count)
    {
        // Rows are scanned in table order, so if ranges overlap, the earliest matching row wins.
        List<PvPJoinRewardTableData> finddata = m_table.FindAll(delegate (PvPJoinRewardTableData val) { return val.BattleType == type; });
        if(finddata != null)
        {
            for (int i = 0; i < finddata.Count; i++)
            {
                int min = finddata[i].MinJoinCount;
                int max = finddata[i].MaxJoinCount;
                // 데이터가 0이면 무제한으로 처리하자.//
                if (max == 0)
                    max = 99999999;

                // Both bounds are inclusive. A row with MinJoinCount 10 and MaxJoinCount 0 becomes
                // 10 to 99999999, so count 10 or 500 matches it and count 9 does not.
                if (min <= count && max >= count)
                {
                    return finddata[i];
                }
            }
        }

        // Reached when no row of the type covers count, so callers receive null.
        return null;
    }
}

public class PvPJoinRewardTableData : BaseProperty
{
    [XmlAttribute("BattleType")]
    public int BattleType;
    [XmlAttribute("RankGrade")]
    public int RankGrade;
    [XmlAttribute("MinJoinCount")]
    public int MinJoinCount;
    [XmlAttribute("MaxJoinCount")]
    public int MaxJoinCount;
    [XmlAttribute("RewardItemID_1")]
    public int RewardItemID_1;
    [XmlAttribute("RewardItemCount_1")]
    public int RewardItemCount_1;
    [XmlAttribute("RewardItemID_2")]
    public int RewardItemID_2;
    [XmlAttribute("RewardItemCount_2")]
    public int RewardItemCount_2;
}
