using System.Xml.Serialization;

/// <summary>
/// One adventure stage: its area (AdvAreaInfoTableData ID), difficulty (an AdvStageLevel), the
/// stars it gives (GetClearPoint; star N is kept while the clear time in seconds is within
/// ClearTime_GetPointN) and the stage after it (NextOpenType an AreaOpenUI.OpenStageType).
/// MonsterInfo and the RewardInfo lists are whitespace-separated lists of monster, hero, equipment
/// and item IDs.
/// </summary>
public class AdvStageTableData : BaseProperty
{
    [XmlAttribute("AreaType")]
    public int AreaType;
    [XmlAttribute("DifficultyGrade")]
    public int DifficultyGrade;
    [XmlAttribute("StageNum")]
    public int StageNum;
    [XmlAttribute("StageName")]
    public string StageName = string.Empty;
    [XmlAttribute("OpenStageText")]
    public string OpenStageText = string.Empty;
    [XmlAttribute("NextStage")]
    public int NextStage;
    [XmlAttribute("GetClearPoint")]
    public int GetClearPoint;
    [XmlAttribute("DropMark")]
    public int DropMark;
    [XmlAttribute("MonsterInfo_Boss")]
    public int MonsterInfo_Boss;
    [XmlAttribute("RecommendAttributeStone")]
    public int RecommendAttributeStone;
    [XmlAttribute("RepeatClearRewardID")]
    public int RepeatClearRewardID;
    [XmlAttribute("MonsterInfo")]
    public int[] _MonsterInfo = new int[0];
    [XmlAttribute("RewardInfo_Hero")]
    public int[] _RewardInfo_Hero = new int[0];
    [XmlAttribute("RewardInfo_EquipItem")]
    public int[] _RewardInfo_EquipItem = new int[0];
    [XmlAttribute("RewardInfo_Item")]
    public int[] _RewardInfo_Item = new int[0];
    [XmlAttribute("ClearTime_GetPoint1")]
    public int ClearTime_GetPoint1;
    [XmlAttribute("ClearTime_GetPoint2")]
    public int ClearTime_GetPoint2;
    [XmlAttribute("ClearTime_GetPoint3")]
    public int ClearTime_GetPoint3;
    [XmlAttribute("NextOpenType")]
    public int NextOpenType;
}
