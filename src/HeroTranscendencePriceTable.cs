/*
 * Loads transcendence price rows from XML and finds the row for a given grade and level. Rows
 * arrive through HeroTranscendencePriceList, which writes the inherited DataList that GetProperty
 * searches.
 */
using System;
using System.Xml.Serialization;

[XmlRoot("HeroTranscendencePriceTable")]
public class HeroTranscendencePriceTable : Table<HeroTranscendencePriceTableData>
{
    [XmlArray("HeroTranscendencePrices")]
    [XmlArrayItem("HeroTranscendencePrice")]
    public HeroTranscendencePriceTableData[] HeroTranscendencePriceList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// Array.Find returns the first non-null row whose Grade and Level both match, or null if none
    /// does. For grade 6, level 2, a row with Grade 6 and Level 3 is skipped.
    /// </summary>
    public static HeroTranscendencePriceTableData GetProperty(int grade, int level)
    {
        var result = Array.Find(DataList, rsh => rsh != null && rsh.Grade == grade && rsh.Level == level);
        return result;
    }
} //class.

public class HeroTranscendencePriceTableData : BaseProperty
{
#region xml Parsing variable
    [XmlAttribute("Grade")]
    public int Grade;
    
    [XmlAttribute("Level")]
    public int Level;

    [XmlAttribute("UseItem")]
    public int UseItem;

    [XmlAttribute("ItemCount")]
    public int ItemCount;
#endregion
}
