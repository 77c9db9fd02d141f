/*
 * Binds SlangFilter1s/SlangFilter1 elements to rows in the inherited DataList. FilterStr defaults
 * to empty, so an element without that attribute yields an empty string rather than null.
 */
using System.Xml.Serialization;

[XmlRoot("SlangFilter1Table")]
public class SlangFilter1Table : Table<SlangFilter1TableData>
{
    [XmlArray("SlangFilter1s")]
    [XmlArrayItem("SlangFilter1")]
    public SlangFilter1TableData[] SlangFilter1List
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class SlangFilter1TableData : BaseProperty
{
#region xml Parsing variable
    [XmlAttribute("FilterStr")]
    public string FilterStr = string.Empty;
#endregion
}
