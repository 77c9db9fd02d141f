/*
 * Loads pop-up store rows from XML. Each row extends PopStoreBaseTableData with a Google_ID string
 * attribute, and the array is held in the Table base's DataList.
 */
using System.Xml.Serialization;

[XmlRoot("PopStoreAOSTable")]
public class PopStoreAOSTable : Table<PopStoreAOSTableData>
{
    [XmlArray("PopStoreAOSs"), XmlArrayItem("PopStoreAOS")]
    public PopStoreAOSTableData[] PopStoreAOSTableList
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



public class PopStoreAOSTableData : PopStoreBaseTableData
{
    [XmlAttribute("Google_ID")]
    public string Google_ID;
}
