using System.Xml.Serialization;

[XmlRoot("HeroMixTable")]
public class HeroMixTable : Table<HeroMixTableData>
{
    [XmlArray("HeroMixs")]
    [XmlArrayItem("HeroMix")]
    public HeroMixTableData[] HeroMixList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// Heroes of grade HeroStep mix only at level HeroLevel and enchant HeroUpgrade.
/// </summary>
public class HeroMixTableData : BaseProperty
{
    [XmlAttribute("HeroStep")]
    public int HeroStep;
    [XmlAttribute("HeroLevel")]
    public int HeroLevel;
    [XmlAttribute("HeroUpgrade")]
    public int HeroUpgrade;
}
