/*
 * Loads pop-up store rows from XML. Each row extends PopStoreBaseTableData with an IOS_ID string
 * attribute, and the array is held in the Table base's DataList.
 */
using System.Xml.Serialization;

[XmlRoot("PopStoreIOSTable")]
public class PopStoreIOSTable : Table<PopStoreIOSTableData>
{
    [XmlArray("PopStoreIOSs"), XmlArrayItem("PopStoreIOS")]
    public PopStoreIOSTableData[] PopStoreIOSTableList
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



public class PopStoreIOSTableData : PopStoreBaseTableData
{
    [XmlAttribute("IOS_ID")]
    public string IOS_ID;
}
