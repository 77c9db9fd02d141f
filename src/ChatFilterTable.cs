/*
 * Binds ChatFilters/ChatFilter XML elements to rows held in the inherited DataList, and each row
 * supplies one filter string through its FilterStr attribute.
 */
using System.Xml.Serialization;

[XmlRoot("ChatFilterTable")]
public class ChatFilterTable : Table<ChatFilterTableData>
{
    [XmlArray("ChatFilters")]
    [XmlArrayItem("ChatFilter")]
    public ChatFilterTableData[] ChatFilterList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class ChatFilterTableData : BaseProperty
{
#region xml Parsing variable
    [XmlAttribute("FilterStr")]
    public string FilterStr;
#endregion
}
