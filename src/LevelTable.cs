using System.Xml.Serialization;

[XmlRoot("LevelTable")]
public class LevelTable : Table<LevelTableData>
{
    [XmlArray("Levels")]
    [XmlArrayItem("Level")]
    public LevelTableData[] LevelList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// The row of a character level, or null above the last level.
    /// </summary>
    public static LevelTableData GetPropertyFromLevel(int level)
    {
        return m_table.Find(row => row.Level == level);
    }
}

/// <summary>
/// Character stats of one level; the lists are by grade, grade 1 first. IsLevelUp is 0 on the
/// last level, and LevelUpExp is what reaching this level takes.
/// </summary>
public class LevelTableData : BaseProperty
{
    [XmlAttribute("Level")]
    public int Level;
    [XmlAttribute("AttackGrade")]
    public float AttackGrade;
    [XmlAttribute("IsLevelUp")]
    public int IsLevelUp;
    [XmlAttribute("LevelUpExp")]
    public int[] LevelUpExp = new int[0];
    [XmlAttribute("HeroAttackList")]
    public int[] HeroAttackList = new int[0];
    [XmlAttribute("HeroDefenceList")]
    public int[] HeroDefenceList = new int[0];
    [XmlAttribute("HeroHPList")]
    public int[] HeroHPList = new int[0];
}
