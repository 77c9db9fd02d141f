using System.Xml.Serialization;

[XmlRoot("HeroEnchantLevelInfoTable")]
public class HeroEnchantLevelInfoTable : Table<HeroEnchantLevelInfoTableData>
{
    [XmlArray("HeroEnchantLevelInfos")]
    [XmlArrayItem("HeroEnchantLevelInfo")]
    public HeroEnchantLevelInfoTableData[] HeroEnchantLevelInfoList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// The gold that enchanting a hero of this grade to this step costs; 0 without a row.
    /// </summary>
    public static int EnchantPrice(int grade, int step)
    {
        HeroEnchantLevelInfoTableData data = m_table.Find(row => row.HeroGrade == grade && row.EnchantStep == step);
        return data != null ? data.Price : 0;
    }
}

/// <summary>
/// The experience a hero of HeroGrade needs to reach EnchantStep, and its gold Price.
/// </summary>
public class HeroEnchantLevelInfoTableData : BaseProperty
{
    [XmlAttribute("HeroGrade")]
    public int HeroGrade;
    [XmlAttribute("EnchantStep")]
    public int EnchantStep;
    [XmlAttribute("EnchantNeedEXP")]
    public int EnchantNeedEXP;
    [XmlAttribute("Price")]
    public int Price;
}
