using System.Xml.Serialization;

[XmlRoot("HeroItemInvenTable")]
public class HeroItemInvenTable : Table<HeroItemInvenTableData>
{
    [XmlArray("HeroItemInvens")]
    [XmlArrayItem("HeroItemInven")]
    public HeroItemInvenTableData[] HeroItemInvenList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

/// <summary>
/// The n-th hero inventory extension (the ID): Add_Inven slots for CostItemCount of CostItemID.
/// </summary>
public class HeroItemInvenTableData : BaseProperty
{
    [XmlAttribute("Add_Inven")]
    public int Add_Inven;
    [XmlAttribute("CostItemID")]
    public int CostItemID;
    [XmlAttribute("CostItemCount")]
    public int CostItemCount;
}
