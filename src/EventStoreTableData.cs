using System.Xml.Serialization;

/// <summary>
/// Stock of an event product: BuyLimitRate sold per hour since UpdateTime (seconds).
/// </summary>
public class EventStoreTableData : BaseProperty
{
    [XmlAttribute("BuyLimitCount")]
    public int BuyLimitCount;
    [XmlAttribute("BuyLimitMax")]
    public int BuyLimitMax;
    [XmlAttribute("BuyLimitRate")]
    public int BuyLimitRate;
    [XmlAttribute("UpdateTime")]
    public long UpdateTime;
}
