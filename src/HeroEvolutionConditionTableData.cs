/*
 * Defines the XML table of hero evolution requirements, one row per hero grade. HeroEvolutionUI
 * looks a row up by the grade of the base hero.
 */
using System.Xml.Serialization;

[XmlRoot("HeroEvolutionConditionTable")]
public class HeroEvolutionConditionTable : Table<HeroEvolutionConditionTableData>
{
    [XmlArray("HeroEvolutionConditions")]
    [XmlArrayItem("HeroEvolutionCondition")]
    public HeroEvolutionConditionTableData[] HeroEvolutionConditionList
    {
        // The array property only exposes the inherited DataList under the XML element names.
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// What a hero of the grade (the ID) needs to evolve.
/// </summary>
public class HeroEvolutionConditionTableData : BaseProperty
{
    [XmlAttribute("ConditionLevel")]
    public int ConditionLevel;
    [XmlAttribute("ConditionEnchantStep")]
    public int ConditionEnchantStep;
    /// <summary>
    /// HeroEvolutionUI caps this at the number of material slots it has.
    /// </summary>
    [XmlAttribute("MaterialCount")]
    public int MaterialCount;
    /// <summary>
    /// Paid in gold; HeroEvolutionUI sends the request with kGold.
    /// </summary>
    [XmlAttribute("Price")]
    public int Price;
}
