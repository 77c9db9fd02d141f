/*
 * Declares the store table read with XmlSerializer. StoreTable maps Stores/Store elements onto the
 * inherited DataList, and each StoreTableData row is filled from attributes whose names must match
 * the strings given here, not the field names.
 */
using System.Xml.Serialization;

[XmlRoot("StoreTable")]
public class StoreTable : Table<StoreTableData>
{
    [XmlArray("Stores")]
    [XmlArrayItem("Store")]
    public StoreTableData[] StoreList
    {
        // The property only forwards to DataList, so the serializer fills the base table's list
        // directly.
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// A package sold for money (GoogleID): the items it gives, and with EventType 1 also what the
/// first purchase adds.
/// </summary>
public class StoreTableData : BaseProperty
{
    /// <summary>
    /// Strings have an empty initializer, so an absent attribute yields that default rather than
    /// null.
    /// </summary>
    [XmlAttribute("GoogleID")]
    public string GoogleID = string.Empty;
    [XmlAttribute("EventType")]
    public int EventType;
    [XmlAttribute("CashWon")]
    public int CashWon;
    [XmlAttribute("PriceItemIcon")]
    public string PriceItemIcon = string.Empty;
    [XmlAttribute("SellItemIcon")]
    public string SellItemIcon = string.Empty;
    /// <summary>
    /// Sold items come as numbered pairs, SellItemID_n with SellItemCount_n for n from 1 to 6; a
    /// reader must take both fields of the same n together.
    /// </summary>
    [XmlAttribute("SellItemID_1")]
    public int SellItemID_1;
    [XmlAttribute("SellItemCount_1")]
    public int SellItemCount_1;
    [XmlAttribute("SellItemID_2")]
    public int SellItemID_2;
    [XmlAttribute("SellItemCount_2")]
    public int SellItemCount_2;
    [XmlAttribute("SellItemID_3")]
    public int SellItemID_3;
    [XmlAttribute("SellItemCount_3")]
    public int SellItemCount_3;
    [XmlAttribute("SellItemID_4")]
    public int SellItemID_4;
    [XmlAttribute("SellItemCount_4")]
    public int SellItemCount_4;
    [XmlAttribute("SellItemID_5")]
    public int SellItemID_5;
    [XmlAttribute("SellItemCount_5")]
    public int SellItemCount_5;
    [XmlAttribute("SellItemID_6")]
    public int SellItemID_6;
    [XmlAttribute("SellItemCount_6")]
    public int SellItemCount_6;
    /// <summary>
    /// First-purchase items are seven more pairs, FirstTimeItemID_n with FirstTimeItemIDCount_n.
    /// The count attribute names keep ID in them, and the XML must use exactly these spellings.
    /// </summary>
    [XmlAttribute("FirstTimeItemID_1")]
    public int FirstTimeItemID_1;
    [XmlAttribute("FirstTimeItemIDCount_1")]
    public int FirstTimeItemIDCount_1;
    [XmlAttribute("FirstTimeItemID_2")]
    public int FirstTimeItemID_2;
    [XmlAttribute("FirstTimeItemIDCount_2")]
    public int FirstTimeItemIDCount_2;
    [XmlAttribute("FirstTimeItemID_3")]
    public int FirstTimeItemID_3;
    [XmlAttribute("FirstTimeItemIDCount_3")]
    public int FirstTimeItemIDCount_3;
    [XmlAttribute("FirstTimeItemID_4")]
    public int FirstTimeItemID_4;
    [XmlAttribute("FirstTimeItemIDCount_4")]
    public int FirstTimeItemIDCount_4;
    [XmlAttribute("FirstTimeItemID_5")]
    public int FirstTimeItemID_5;
    [XmlAttribute("FirstTimeItemIDCount_5")]
    public int FirstTimeItemIDCount_5;
    [XmlAttribute("FirstTimeItemID_6")]
    public int FirstTimeItemID_6;
    [XmlAttribute("FirstTimeItemIDCount_6")]
    public int FirstTimeItemIDCount_6;
    [XmlAttribute("FirstTimeItemID_7")]
    public int FirstTimeItemID_7;
    [XmlAttribute("FirstTimeItemIDCount_7")]
    public int FirstTimeItemIDCount_7;
}
