/*
 * Loads rows of tip text from XML, each a BaseProperty with a single text attribute, and exposes
 * them as one array backed by the Table base's DataList.
 */
using System.Xml.Serialization;

[XmlRoot("PlunderTipStringTable")]
public class PlunderTipStringTable : Table<PlunderTipStringTableData>
{
    [XmlArray("PlunderTipStrings"), XmlArrayItem("PlunderTipString")]
    public PlunderTipStringTableData[] PlunderTipStringTableData
    {
        get
        {
            return DataList;
        }
        set
        {
            DataList = value;
        }
    }

}

public class PlunderTipStringTableData : BaseProperty
{
    [XmlAttribute("text")]
    public string text;
}
