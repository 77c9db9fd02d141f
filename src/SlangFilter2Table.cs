/*
 * Binds SlangFilter2s/SlangFilter2 elements to rows in the inherited DataList. FilterStr defaults
 * to empty, so an element without that attribute yields an empty string rather than null.
 */
using System.Xml.Serialization;

[XmlRoot("SlangFilter2Table")]
public class SlangFilter2Table : Table<SlangFilter2TableData>
{
    [XmlArray("SlangFilter2s")]
    [XmlArrayItem("SlangFilter2")]
    public SlangFilter2TableData[] SlangFilter2List
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class SlangFilter2TableData : BaseProperty
{
#region xml Parsing variable
    [XmlAttribute("FilterStr")]
    public string FilterStr = string.Empty;
#endregion
}
