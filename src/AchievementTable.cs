/*
 * Maps an AchievementTable XML document onto an array of AchievementTableData rows through
 * XmlSerializer attributes. The AchievementList property forwards both ways to the inherited
 * DataList, so whatever the serializer reads ends up in the base table's storage. Each row takes
 * its values from the XML attributes of one Achievement element, and no lookup logic is defined
 * here.
 */
using System.Xml.Serialization;

[XmlRoot("AchievementTable")]
public class AchievementTable : Table<AchievementTableData>
{
    [XmlArray("Achievements")] 
    [XmlArrayItem("Achievement")] 
    public AchievementTableData[] AchievementList
    {
        // Deserialization passes the finished array to this setter, which replaces DataList rather
        // than appending to it.
        get { return DataList; }
        set { DataList = value; }
    }
}

public class AchievementTableData : BaseProperty
{
    #region xml Parsing variable
    [XmlAttribute("MissionType")]
    public int MissionType;

    [XmlAttribute("AccountLevel")]
    public int AccountLevel;

    [XmlAttribute("KindType")]
    public int KindType;

    /// <summary>
    /// Sdate and Edate stay as raw attribute text, and nothing here parses them into dates.
    /// </summary>
    [XmlAttribute("Sdate")]
    public string Sdate;
    
    [XmlAttribute("Edate")]
    public string Edate;
    
    [XmlAttribute("Step")]
    public int Step;
   
    [XmlAttribute("NextMission")]
    public int NextMission;

    [XmlAttribute("ConditionType")]
    public int ConditionType;
    
    [XmlAttribute("ConditionDetail")]
    public int ConditionDetail;
    
    [XmlAttribute("ConditionCount")]
    public int ConditionCount;

    [XmlAttribute("ConditionComplete")]
    public int ConditionComplete;

    [XmlAttribute("Title")]
    public string Title;
    
    [XmlAttribute("Text")]
    public string Text;

    [XmlAttribute("AccountEXP")]
    public int AccountEXP;

    [XmlAttribute("ItemID")]
    public int ItemID;
    
    [XmlAttribute("ItemCount")]
    public int ItemCount;

    [XmlAttribute("HeroID")]
    public int HeroID;

    [XmlAttribute("PetID")]
    public int PetID;

    /// <summary>
    /// Reward icons and reward texts come in numbered pairs, _1 and _2, as separate string
    /// attributes.
    /// </summary>
    [XmlAttribute("RewardIcon_1")]
    public string RewardIcon_1;

    [XmlAttribute("RewardText_1")]
    public string RewardText_1;

    [XmlAttribute("RewardIcon_2")]
    public string RewardIcon_2;

    [XmlAttribute("RewardText_2")]
    public string RewardText_2;

    [XmlAttribute("StoreAchievementID")]
    public string StoreAchievementID;
#endregion
}
