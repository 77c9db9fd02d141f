using System.Xml.Serialization;

[XmlRoot("AccountLevelTable")]
public class AccountLevelTable : Table<AccountLevelTableData>
{
    [XmlArray("AccountLevels")]
    [XmlArrayItem("AccountLevel")]
    public AccountLevelTableData[] AccountLevelList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// The row of an account level (its ID is the level), or null.
    /// </summary>
    public static AccountLevelTableData GetAccountLevelData(int level)
    {
        return GetProperty(level);
    }

    /// <summary>
    /// The lowest account level whose row opens the castle (CastleOpen above 0 keeps it locked); 0
    /// when none does.
    /// </summary>
    public static int GetCatleOpenNeedLevel()
    {
        AccountLevelTableData data = m_table.Find(row => row.CastleOpen <= 0);
        return data != null ? data.ID : 0;
    }
}

/// <summary>
/// One account level; its ID is the level, and rows are in level order from 1.
/// </summary>
public class AccountLevelTableData : BaseProperty
{
    [XmlAttribute("NeedExp")]
    public int NeedExp;
    [XmlAttribute("LevelIcon")]
    public string LevelIcon = string.Empty;
    [XmlAttribute("CastleOpen")]
    public int CastleOpen;
}
