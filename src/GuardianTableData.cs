/*
 * Maps the guardian table's XML onto objects: GuardianTable exposes its inherited DataList as the
 * Guardians array, so XmlSerializer fills it with one GuardianTableData per Guardian element. Each
 * row's plain attributes land in fields. The numbered BaseAttackID_n and SkillID_n attributes go
 * through properties into fixed arrays, which the rest of the code indexes. GuardianUI reads these
 * rows to draw a guardian and to find its next grade through UpGradeID.
 */
using System.Xml.Serialization;

[XmlRoot("GuardianTable")]
public class GuardianTable : Table<GuardianTableData>
{
    [XmlArray("Guardians")]
    [XmlArrayItem("Guardian")]
    public GuardianTableData[] GuardianList
    {
        // Getter and setter pass straight through to DataList, so the serializer reads and writes
        // the same array the base class holds.
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// One guardian of one grade: GuardianType (a GuardianTypeEnum) and Grade, opened when the castle
/// reaches LevelCheck; UpGradeID is the next grade (0 at the top).
/// </summary>
public class GuardianTableData : BaseProperty
{
    [XmlAttribute("ClassName")]
    public string ClassName = string.Empty;
    [XmlAttribute("DataCode")]
    public string DataCode = string.Empty;
    [XmlAttribute("IconID")]
    public string IconID = string.Empty;
    /// <summary>
    /// Compared as an int with GuardianTypeEnum in GuardianUI.TabClickSet, so it must hold the
    /// enum's numeric value.
    /// </summary>
    [XmlAttribute("GuardianType")]
    public int GuardianType;
    [XmlAttribute("Grade")]
    public int Grade;
    /// <summary>
    /// GuardianUI.OnClickUpgrade checks the next row's value against the castle's grade and allows
    /// the upgrade when the castle grade minus this value is not negative.
    /// </summary>
    [XmlAttribute("LevelCheck")]
    public int LevelCheck;
    [XmlAttribute("UpGradeID")]
    public int UpGradeID;
    [XmlAttribute("UIScale")]
    public float UIScale = 100f;
    [XmlAttribute("AttributeID")]
    public int AttributeID;
    [XmlAttribute("Attack")]
    public int Attack;
    [XmlAttribute("Defence")]
    public int Defence;
    [XmlAttribute("HP")]
    public int HP;
    [XmlAttribute("AttackFactor_1")]
    public int AttackFactor_1;
    [XmlAttribute("AttackFactor_2")]
    public int AttackFactor_2;
    [XmlAttribute("DefenceFactor_1")]
    public int DefenceFactor_1;
    [XmlAttribute("DefenceFactor_2")]
    public int DefenceFactor_2;
    [XmlAttribute("HPFactor_1")]
    public int HPFactor_1;
    [XmlAttribute("HPFactor_2")]
    public int HPFactor_2;
    [XmlAttribute("RunSpeed")]
    public int RunSpeed;
    [XmlAttribute("SightDistance")]
    public int SightDistance;
    [XmlAttribute("BaseAttackRate")]
    public int BaseAttackRate;
    [XmlAttribute("RandomDamageRate")]
    public int RandomDamageRate;
    [XmlAttribute("CriticalRate")]
    public int CriticalRate;
    [XmlAttribute("CriticalDamage")]
    public int CriticalDamage;
    [XmlAttribute("ColliderSize")]
    public int ColliderSize;
    [XmlAttribute("FxScale")]
    public int FxScale;
    [XmlAttribute("DamageSound")]
    public string DamageSound = string.Empty;
    /// <summary>
    /// GuardianUI reads SkillID only at indices below this count.
    /// </summary>
    [XmlAttribute("SkillCount")]
    public int SkillCount;
    [XmlAttribute("UpGradeCost")]
    public int UpGradeCost;
    [XmlAttribute("BaseAttackID_1")]
    public int BaseAttackID_1 { get { return BaseAttackID[0]; } set { BaseAttackID[0] = value; } }
    [XmlAttribute("BaseAttackID_2")]
    public int BaseAttackID_2 { get { return BaseAttackID[1]; } set { BaseAttackID[1] = value; } }
    /// <summary>
    /// Kept out of the XML so each value is written once, through the numbered attributes.
    /// </summary>
    [XmlIgnore]
    public int[] BaseAttackID = new int[2];
    [XmlAttribute("SkillID_1")]
    public int SkillID_1 { get { return SkillID[0]; } set { SkillID[0] = value; } }
    [XmlAttribute("SkillID_2")]
    public int SkillID_2 { get { return SkillID[1]; } set { SkillID[1] = value; } }
    [XmlAttribute("SkillID_3")]
    public int SkillID_3 { get { return SkillID[2]; } set { SkillID[2] = value; } }
    [XmlAttribute("SkillID_4")]
    public int SkillID_4 { get { return SkillID[3]; } set { SkillID[3] = value; } }
    [XmlIgnore]
    public int[] SkillID = new int[4];
}
