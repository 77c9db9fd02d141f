using System.Xml.Serialization;

[XmlRoot("EffectInfoTable")]
public class EffectInfoTable : Table<EffectInfo>
{
    [XmlArray("EffectInfos")]
    [XmlArrayItem("EffectInfo")]
    public EffectInfo[] EffectInfoList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// The row for this effect, or null when the table has none.
    /// </summary>
    public static EffectInfo GetPropertyFromEffectID(EffectID id)
    {
        return m_table.Find(row => row.EffectID == id);
    }
}
