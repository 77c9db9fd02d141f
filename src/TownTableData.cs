/*
 * Maps the XML TownTable document: a Towns element of Town items, each with a BGSceneName
 * attribute, held in the inherited DataList.
 */
using System.Xml.Serialization;

[XmlRoot("TownTable")]
public class TownTable : Table<TownTableData>
{
    [XmlArray("Towns")]
    [XmlArrayItem("Town")]
    public TownTableData[] TownList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class TownTableData : BaseProperty
{
    [XmlAttribute("BGSceneName")]
    public string BGSceneName = string.Empty;
}
