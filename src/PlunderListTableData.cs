/*
 * XML table of plunder list rows, read and written through PlunderListList, which passes the base
 * Table's DataList straight through.
 */
using System.Xml.Serialization;

[XmlRoot("PlunderListTable")]
public class PlunderListTable : Table<PlunderListTableData>
{
    [XmlArray("PlunderLists")]
    [XmlArrayItem("PlunderList")]
    public PlunderListTableData[] PlunderListList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class PlunderListTableData : BaseProperty
{
}
