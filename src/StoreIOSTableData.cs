using System.Xml.Serialization;

/// <summary>
/// A shop product of the iOS shop: its store ID (IOS_ID "0" when it is not sold for money) and
/// dollar price, and the texts of its slot.
/// </summary>
public class StoreIOSTableData : StoreBaseTableData
{
    [XmlAttribute("IOS_ID")]
    public string IOS_ID = string.Empty;
    [XmlAttribute("Dollar")]
    public float Dollar;
    [XmlAttribute("Bonus_Count")]
    public int Bonus_Count;
    [XmlAttribute("FolderType")]
    public int FolderType;
    [XmlAttribute("Item_OnOff")]
    public int Item_OnOff;
    [XmlAttribute("Add_Text")]
    public string Add_Text = string.Empty;
    [XmlAttribute("Star_Text")]
    public string Star_Text = string.Empty;
    [XmlAttribute("Item_Tip")]
    public string Item_Tip = string.Empty;
    [XmlAttribute("ToolTip")]
    public string ToolTip = string.Empty;
}
