using System.Xml.Serialization;

/// <summary>
/// The columns every shop product has: what it gives (Item_ID), its price (Sell_Item_Count of
/// Sell_Item_ID, or Won for money), its tab and whether it can be a present (Gift_Type 1).
/// </summary>
public class StoreBaseTableData : BaseProperty
{
    [XmlAttribute("Tab_Pos")]
    public int Tab_Pos;
    [XmlAttribute("Item_ID")]
    public int Item_ID;
    [XmlAttribute("Item_Icon")]
    public string Item_Icon = string.Empty;
    [XmlAttribute("Sell_Item_ID")]
    public int Sell_Item_ID;
    [XmlAttribute("Sell_Item_Count")]
    public int Sell_Item_Count;
    [XmlAttribute("Won")]
    public int Won;
    [XmlAttribute("Discount_Gem")]
    public int Discount_Gem;
    [XmlAttribute("Gift_Type")]
    public int Gift_Type;
}
