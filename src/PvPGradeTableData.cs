/*
 * XML table of PvP grade rows kept in the base Table's DataList. Each row adds a PlunderIcon
 * attribute, which stays empty when a row has none.
 */
using System.Xml.Serialization;

[XmlRoot("PvPGradeTable")]
public class PvPGradeTable : Table<PvPGradeTableData>
{
    [XmlArray("PvPGrades")]
    [XmlArrayItem("PvPGrade")]
    public PvPGradeTableData[] PvPGradeList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class PvPGradeTableData : BaseProperty
{
    [XmlAttribute("PlunderIcon")]
    public string PlunderIcon = string.Empty;
}
