/*
 * Deserializes monster rows from XML into the inherited DataList and converts some attributes as
 * they are read. SightDistance is scaled by one hundredth when it is set, and numbered attributes
 * such as BaseAttackID_1 or SkillID_3 are routed into fixed-size arrays. Every other attribute is
 * copied as read, including those declared after the region end.
 */
using System.Xml.Serialization;


[XmlRoot("MonsterTable")]
public class MonsterTable : Table<MonsterTableData>
{
    [XmlArray("Monsters")]
    [XmlArrayItem("Monster")]
    public MonsterTableData[] MonsterDataList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class MonsterTableData : BaseProperty
{
#region xml Parsing variable

    [XmlAttribute("DataCode")]
    public string DataCode = string.Empty;
    [XmlAttribute("Level")]
    public int Level;
    [XmlAttribute("MonsterType")]
    public int MonsterType;
    [XmlAttribute("SightDistance")]
    public float SightDistance { get { return fSightDistance; } set { fSightDistance = value / 100.0f; } }
    /// <summary>
    /// Holds the distance after scaling, and writing to it directly skips the division.
    /// </summary>
    public float fSightDistance;
    [XmlAttribute("DieType")]
    public int DieType;
    [XmlAttribute("IconID")]
    public string IconID = string.Empty;
    [XmlAttribute("RoutingTime")]
    public int RoutingTime;
    [XmlAttribute("RunSpeed")]
    public int RunSpeed;
    [XmlAttribute("DashSpace")]
    public int DashSpace;
    [XmlAttribute("DashSpeed")]
    public int DashSpeed;
    [XmlAttribute("Attack")]
    public int Attack;
    [XmlAttribute("Defense")]
    public int Defense;
    [XmlAttribute("HP")]
    public int HP;                                    // HP.
    [XmlAttribute("BaseAttackRate")]
    public int BaseAttackRate;
    [XmlAttribute("BaseAttackID_1")]
    public int BaseAttackID_1 { get { return BaseAttackID[0]; } set { BaseAttackID[0] = value; } }
    [XmlAttribute("BaseAttackID_2")]
    public int BaseAttackID_2 { get { return BaseAttackID[1]; } set { BaseAttackID[1] = value; } }

    public int[] BaseAttackID = new int[2];
    [XmlAttribute("SkillCount")]
    public int SkillCount;
    /// <summary>
    /// SkillID_1 through SkillID_4 map to SkillID[0] through SkillID[3]. SkillCount is a separate
    /// attribute and does not resize or trim this array.
    /// </summary>
    [XmlAttribute("SkillID_1")]
    public int SkillID_1 { get { return SkillID[0]; } set { SkillID[0] = value; } }
    [XmlAttribute("SkillID_2")]
    public int SkillID_2 { get { return SkillID[1]; } set { SkillID[1] = value; } }
    [XmlAttribute("SkillID_3")]
    public int SkillID_3 { get { return SkillID[2]; } set { SkillID[2] = value; } }
    [XmlAttribute("SkillID_4")]
    public int SkillID_4 { get { return SkillID[3]; } set { SkillID[3] = value; } }
    /// <summary>
    /// A slot stays 0 when its row has no matching SkillID attribute.
    /// </summary>
    public int[] SkillID = new int[4];
    [XmlAttribute("SkillName_1")]
    public string SkillName_1 = string.Empty;
    [XmlAttribute("SkillName_2")]
    public string SkillName_2 = string.Empty;
    [XmlAttribute("SkillName_3")]
    public string SkillName_3 = string.Empty;
    [XmlAttribute("SkillName_4")]
    public string SkillName_4 = string.Empty;
    [XmlAttribute("RandomDamageRate")]
    public int RandomDamageRate;
    [XmlAttribute("CriticalRate")]
    public int CriticalRate;
    [XmlAttribute("CriticalDamage")]
    public int CriticalDamage;
    [XmlAttribute("StiffTime")]
    public int StiffTime;
    [XmlAttribute("FxScale")]
    public int FxScale;
    [XmlAttribute("IsCollision")]
    public int IsCollision;
    [XmlAttribute("ColliderSize")]
    public int ColliderSize;
    [XmlAttribute("HPGauge")]
    public int HPGauge;
    [XmlAttribute("DropItemRate")]
    public int DropItemRate;
    [XmlAttribute("DropItemID")]
    public int DropItemID;

    [XmlAttribute("SkillGCooltime")]
    public int SkillGCooltime;
    [XmlAttribute("ResponCount")]
    public int ResponCount;
    [XmlAttribute("ResponTime")]
    public int ResponTime;


    [XmlAttribute("DamageSound")]
    public string DamageSound = string.Empty;
#endregion

    [XmlAttribute("Exp")]
    public int Exp;
    [XmlAttribute("DropGold")]
    public int DropGold;
    [XmlAttribute("AttributeID")]
    public int AttributeID;
    /// <summary>
    /// Both string arrays are read from a whitespace-separated attribute value, so a single effect
    /// or sound name cannot contain a space.
    /// </summary>
    [XmlAttribute("EffectList")]
    public string[] EffectList;
    [XmlAttribute("SoundList")]
    public string[] SoundList;

    [XmlAttribute("AttackDelay")]
    public int AttackDelay;
}
