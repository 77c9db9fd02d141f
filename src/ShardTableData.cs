/*
 * Declares the shard table read with XmlSerializer: ShardTable maps Shards/Shard elements onto the
 * inherited DataList, and each ShardTableData row takes its values from attributes of the same
 * names.
 */
using System.Xml.Serialization;

[XmlRoot("ShardTable")]
public class ShardTable : Table<ShardTableData>
{
    [XmlArray("Shards")]
    [XmlArrayItem("Shard")]
    public ShardTableData[] ShardList
    {
        // No copy is kept; reading and writing go straight to DataList.
        get { return DataList; }
        set { DataList = value; }
    }
}

public class ShardTableData : BaseProperty
{
    /// <summary>
    /// String fields have an empty initializer, so a missing attribute leaves that default instead
    /// of null.
    /// </summary>
    [XmlAttribute("ShardIcon")]
    public string ShardIcon = string.Empty;
    [XmlAttribute("MonsterIcon")]
    public string MonsterIcon = string.Empty;
    [XmlAttribute("ToolTip")]
    public string ToolTip = string.Empty;
    [XmlAttribute("BossID")]
    public int BossID;
    [XmlAttribute("BossGetCount")]
    public int BossGetCount;
    [XmlAttribute("BossShardCount")]
    public int BossShardCount;
    [XmlAttribute("BossBuyCoolTime")]
    public int BossBuyCoolTime;
    [XmlAttribute("MonsterGetCount")]
    public int MonsterGetCount;
    [XmlAttribute("MonsterShardCount")]
    public int MonsterShardCount;
    [XmlAttribute("MonsterBuyCoolTime")]
    public int MonsterBuyCoolTime;
    [XmlAttribute("GetJewelCount")]
    public int GetJewelCount;
}
