using System.Xml.Serialization;

[XmlRoot("HeroEvolutionTable")]
public class HeroEvolutionTable : Table<HeroEvolutionTableData>
{
    [XmlArray("HeroEvolutions")]
    [XmlArrayItem("HeroEvolution")]
    public HeroEvolutionTableData[] HeroEvolutionList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// A hero's evolution (same ID as the hero): the hero it becomes.
/// </summary>
public class HeroEvolutionTableData : BaseProperty
{
    [XmlAttribute("EvolutionHeroID")]
    public int EvolutionHeroID;
}
