/*
 * Declares the summon table read with XmlSerializer; each row is filled from the same-named
 * attributes of a Summon element.
 */
using System.Xml.Serialization;

[XmlRoot("SummonTable")]
public class SummonTable : Table<SummonTableData>
{
    [XmlArray("Summons")]
    [XmlArrayItem("Summon")]
    public SummonTableData[] SummonList
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class SummonTableData : BaseProperty
{
    [XmlAttribute("DataCode")]
    public string DataCode = string.Empty;
    [XmlAttribute("AttachBoneName")]
    public string AttachBoneName = string.Empty;
    /// <summary>
    /// XmlSerializer reads this bool attribute as true, false, 1 or 0.
    /// </summary>
    [XmlAttribute("AttachType")]
    public bool AttachType;
    [XmlAttribute("LifeTime")]
    public int LifeTime;
    [XmlAttribute("BaseAttackID")]
    public int BaseAttackID;
}
