/*
 * Binds TutorialSettings/TutorialSetting XML elements to an array stored in the inherited
 * DataList.
 */
using System.Xml.Serialization;

[XmlRoot("TutorialSettingTable")]
public class TutorialSettingTable : Table<TutorialSettingTableData>
{
    [XmlArray("TutorialSettings")]
    [XmlArrayItem("TutorialSetting")]
    public TutorialSettingTableData[] TutorialSettingList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}
