/*
 * Reads HeroTranscendence XML elements into rows kept in the inherited DataList. Each row holds
 * two hero IDs, two MaxLevelUp values and two limits for other grade 7 and grade 6 heroes, all as
 * plain integers with no lookup here.
 */
using System.Xml.Serialization;

[XmlRoot("HeroTranscendenceTable")]
public class HeroTranscendenceTable : Table<HeroTranscendenceTableData>
{
    [XmlArray("HeroTranscendences")]
    [XmlArrayItem("HeroTranscendence")]
    public HeroTranscendenceTableData[] HeroTranscendenceList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class HeroTranscendenceTableData : BaseProperty
{
    #region xml Parsing variable
    [XmlAttribute("SameGrade7HeroID")]
    public int SameGrade7HeroID;

    [XmlAttribute("MaxLevelUp_1")]
    public int MaxLevelUp_1;

    [XmlAttribute("SameGrade6HeroID")]
    public int SameGrade6HeroID;

    [XmlAttribute("MaxLevelUp_2")]
    public int MaxLevelUp_2;

    [XmlAttribute("OtherGrade7MaxLevelUp")]
    public int OtherGrade7MaxLevelUp;

    [XmlAttribute("OtherGrade6MaxLevelUp")]
    public int OtherGrade6MaxLevelUp; 
    #endregion
}
