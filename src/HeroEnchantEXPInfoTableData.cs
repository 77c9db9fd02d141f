using System.Xml.Serialization;

[XmlRoot("HeroEnchantEXPInfoTable")]
public class HeroEnchantEXPInfoTable : Table<HeroEnchantEXPInfoTableData>
{
    [XmlArray("HeroEnchantEXPInfos")]
    [XmlArrayItem("HeroEnchantEXPInfo")]
    public HeroEnchantEXPInfoTableData[] HeroEnchantEXPInfoList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// Experience a material hero of this grade and material type gives, by its enchant step
/// (EnchantSetps_EXP is a whitespace-separated list).
/// </summary>
public class HeroEnchantEXPInfoTableData : BaseProperty
{
    [XmlAttribute("HeroGrade")]
    public int HeroGrade;
    [XmlAttribute("MaterialType")]
    public int MaterialType;
    [XmlAttribute("EnchantSetps_EXP")]
    public int[] EnchantSetps_EXP = new int[0];
}
