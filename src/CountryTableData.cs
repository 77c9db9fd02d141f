/*
 * Maps the country table's XML, a CountryTable root with Country elements under Countries, onto
 * the base table's DataList; each row holds an icon, a language and an int SupportLanguage.
 */
using System.Xml.Serialization;

[XmlRoot("CountryTable")]
public class CountryTable : Table<CountryTableData>
{
    [XmlArray("Countries")]
    [XmlArrayItem("Country")]
    public CountryTableData[] CountryList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class CountryTableData : BaseProperty
{
    [XmlAttribute("CountryIcon")]
    public string CountryIcon = string.Empty;
    [XmlAttribute("Language")]
    public string Language = string.Empty;
    [XmlAttribute("SupportLanguage")]
    public int SupportLanguage;
}
