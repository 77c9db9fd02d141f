using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRoot("GuardianLevelTable")]
public class GuardianLevelTable : Table<GuardianLevelTableData>
{
    [XmlArray("GuardianLevels")]
    [XmlArrayItem("GuardianLevel")]
    public GuardianLevelTableData[] GuardianLevelList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// The row of a guardian level (its ID is the level), or null.
    /// </summary>
    public static GuardianLevelTableData GetLevelData(int level)
    {
        return GetProperty(level);
    }
}

/// <summary>
/// Guardian stats and level-up costs of one level (the ID); the lists are by grade, grade 1 first.
/// </summary>
public class GuardianLevelTableData : BaseProperty
{
    [XmlAttribute("CostItemID")]
    public int CostItemID;
    [XmlAttribute("GuardianAttackList")]
    public int[] GuardianAttackList = new int[0];
    [XmlAttribute("GuardianDefenceList")]
    public int[] GuardianDefenceList = new int[0];
    [XmlAttribute("GuardianHPList")]
    public int[] GuardianHPList = new int[0];
    [XmlAttribute("GradeCost_1")]
    public int[] GradeCost_1 = new int[0];
    [XmlAttribute("GradeCost_2")]
    public int[] GradeCost_2 = new int[0];
    [XmlAttribute("GradeCost_3")]
    public int[] GradeCost_3 = new int[0];
    [XmlAttribute("GradeCost_4")]
    public int[] GradeCost_4 = new int[0];
    [XmlAttribute("GradeCost_5")]
    public int[] GradeCost_5 = new int[0];
    [XmlAttribute("GradeCost_6")]
    public int[] GradeCost_6 = new int[0];

    /// <summary>
    /// The level-up cost by guardian type, then by grade (grade 1 at index 0).
    /// </summary>
    [XmlIgnore]
    public Dictionary<GuardianTypeEnum, int[]> GradeCost
    {
        get
        {
            Dictionary<GuardianTypeEnum, int[]> cost = new Dictionary<GuardianTypeEnum, int[]>();
            cost[GuardianTypeEnum.kType1] = GradeCost_1;
            cost[GuardianTypeEnum.kType2] = GradeCost_2;
            cost[GuardianTypeEnum.kType3] = GradeCost_3;
            cost[GuardianTypeEnum.kType4] = GradeCost_4;
            cost[GuardianTypeEnum.kType5] = GradeCost_5;
            cost[GuardianTypeEnum.kType6] = GradeCost_6;
            return cost;
        }
    }
}
