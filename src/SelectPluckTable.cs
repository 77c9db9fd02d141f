/*
 * Loads selection rows whose Select_ItemID attribute is a comma-separated list of item IDs, parsed
 * into _SelectItemIDs as soon as the attribute is assigned.
 */
using System.Xml.Serialization;

[XmlRoot("SelectPluckTable")]
public class SelectPluckTable : Table<SelectPluckTableData>
{
    [XmlArray("SelectPlucks"), XmlArrayItem("SelectPluck")]
    public SelectPluckTableData[] SelectPluckTableList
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

public class SelectPluckTableData : BaseProperty
{
    [XmlAttribute("Type")]
    public int Type;

    [XmlIgnore]
    public int[] _SelectItemIDs;
    private string _temp;

    [XmlAttribute("Select_ItemID")]
    public string Select_ItemID
    {
        get
        {
            return _temp;
        }

        set
        {
            // The raw text is kept so the getter returns it unchanged. For example, "3,7,12"
            // becomes [3, 7, 12], while an empty piece or non-numeric text makes int.Parse throw.
            _temp = value;
            string[] temp = value.Split(',');
            _SelectItemIDs = new int[temp.Length];

            for (int i = 0; i < temp.Length; i++)
            {
                _SelectItemIDs[i] = int.Parse(temp[i]);
            }
        }
    }

}
