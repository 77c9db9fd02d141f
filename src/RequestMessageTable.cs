/*
 * Loads RequestMessages/RequestMessage XML elements into rows in the inherited DataList, each
 * pairing an integer Position with the Text to show, and the list property only forwards to
 * DataList.
 */
using System.Xml.Serialization;

[XmlRoot("RequestMessageTable")]
public class RequestMessageTable : Table<RequestMessageTableData>
{
    [XmlArray("RequestMessages")]
    [XmlArrayItem("RequestMessage")]
    public RequestMessageTableData[] RequestMessageList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class RequestMessageTableData : BaseProperty
{

    #region xml Parsing variable
    [XmlAttribute("Position")]
    public int Position;


    [XmlAttribute("Text")]
    public string Text;
#endregion
}
