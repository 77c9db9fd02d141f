/*
 * Defines the XML table of heroes with their identity, growth flags, combat stats, attack and
 * skill IDs, and sell price. It also offers display helpers that turn HeroType into an icon name
 * and a localized label.
 */
using System.Xml.Serialization;

[XmlRoot("HeroTable")]
public class HeroTable : Table<HeroTableData>
{
    [XmlArray("Heroes")]
    [XmlArrayItem("Hero")]
    public HeroTableData[] HeroDataList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// One hero. Rates and factors are in 1/10000, distances and times in 1/100 as in the other
/// character tables. HeroType is a HeroType value (0 attack, 1 defence, 2 support, 3 all-round).
/// </summary>
public class HeroTableData : BaseProperty
{
    [XmlAttribute("Title")]
    public string Title = string.Empty;
    [XmlAttribute("DataCode")]
    public string DataCode = string.Empty;
    [XmlAttribute("IconID")]
    public string IconID = string.Empty;
    [XmlAttribute("HeroKind")]
    public int HeroKind;
    [XmlAttribute("HeroType")]
    public int HeroType;
    [XmlAttribute("MaterialType")]
    public int MaterialType;
    /// <summary>
    /// HeroEvolutionUI uses the grade as the key into the evolution condition table and for
    /// filtering material candidates.
    /// </summary>
    [XmlAttribute("Grade")]
    public int Grade;
    [XmlAttribute("MaxGrade")]
    public int MaxGrade;
    [XmlAttribute("GetWay")]
    public CommonInfoUI.GetWayEnum GetWay;
    /// <summary>
    /// Defaults to 100 when the attribute is absent.
    /// </summary>
    [XmlAttribute("UIScale")]
    public float UIScale = 100f;
    [XmlAttribute("EvolutionID")]
    public int EvolutionID;
    [XmlAttribute("EnchantCheck")]
    public int EnchantCheck;
    [XmlAttribute("EvolutionCheck")]
    public int EvolutionCheck;
    [XmlAttribute("ComposeCheck")]
    public int ComposeCheck;
    [XmlAttribute("GrowCheck")]
    public int GrowCheck;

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
    [XmlAttribute("EnchantRate")]
    public int EnchantRate;
    [XmlAttribute("RunSpeed")]
    public int RunSpeed;
    [XmlAttribute("DashSpeed")]
    public int DashSpeed;
    [XmlAttribute("DashDistance")]
    public int DashDistance;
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
    [XmlAttribute("HPRecover")]
    public int HPRecover;
    [XmlAttribute("RecoverTime")]
    public int RecoverTime;
    [XmlAttribute("ChangeCoolTime")]
    public int ChangeCoolTime;
    [XmlAttribute("ColliderSize")]
    public int ColliderSize;
    [XmlAttribute("FxScale")]
    public int FxScale;
    [XmlAttribute("DamageSound")]
    public string DamageSound = string.Empty;

    [XmlAttribute("BaseAttackID_1")]
    public int BaseAttackID_1 { get { return BaseAttackID[0]; } set { BaseAttackID[0] = value; } }
    [XmlAttribute("BaseAttackID_2")]
    public int BaseAttackID_2 { get { return BaseAttackID[1]; } set { BaseAttackID[1] = value; } }
    [XmlIgnore]
    public int[] BaseAttackID = new int[2];
    /// <summary>
    /// HeroEvolutionUI reads SkillID from index 0 up to SkillCount, so the count has to stay within
    /// the four slots.
    /// </summary>
    [XmlAttribute("SkillCount")]
    public int SkillCount;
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
    [XmlAttribute("LeaderSkillID")]
    public int LeaderSkillID;
    [XmlAttribute("SellPrice")]
    public int SellPrice;

    public string HeroTypeToIconID
    {
        // The number is HeroType plus one, padded to two digits: HeroType 0 gives
        // icon_herotype_01.
        get { return string.Format("icon_herotype_{0:00}", HeroType + 1); }
    }

    /// <summary>
    /// The same texts as PictureBookUI.LabelCharacterType.
    /// </summary>
    public string HeroTypeToString
    {
        get
        {
            // Attack and any HeroType value not listed fall to the default attack text.
            switch ((global::HeroType)HeroType)
            {
                case global::HeroType.kDefence:
                    return InGameMessageTable.GetPropertyFromLanguage("DefenseType");
                case global::HeroType.kSupport:
                    return InGameMessageTable.GetPropertyFromLanguage("SupportType");
                case global::HeroType.kAllaround:
                    return InGameMessageTable.GetPropertyFromLanguage("FormationManageUI_txtHeroListBtnAllAround");
                default:
                    return InGameMessageTable.GetPropertyFromLanguage("AttackType");
            }
        }
    }
}
