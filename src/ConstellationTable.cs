/*
 * Holds constellation rows loaded from XML and offers static queries over them: rows by
 * Star_Level, the ID of the first row, and whether the account level reaches the first row's
 * Open_Level. Setting OptionType or Add_Option_Type on a row also resolves the matching
 * OptionTableData through OptionTable at that moment.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("ConstellationTable")]
public class ConstellationTable : Table<ConstellationTableData>
{
    /// <summary>
    /// Caches the result of GetMinTableID; -1 marks it as not yet computed.
    /// </summary>
    private static int minID = -1;

    [XmlArray("Constellations"), XmlArrayItem("Constellation")]
    public ConstellationTableData[] Constellation_TableData
    {
        get
        {
            return DataList;
        }
        set
        {
            DataList = value;
        }
    }

    /// <summary>
    /// Returns the rows whose Star_Level equals level, in table order.
    /// </summary>
    public static List<ConstellationTableData> GetStarLevelList(int level)
    {
        return m_table.FindAll(delegate(ConstellationTableData val) { return val.Star_Level == level; });
    }

    public static int GetMinTableID()
    {
        // Computed once. After the first call the cached value is returned without reading
        // DataList again, even if DataList is later replaced.
        if (minID < 0)
        {
            // A missing list or a null first row gives 0. Otherwise the ID of the first row is
            // used, so row order in the data decides the result.
            if (DataList == null || DataList[0] == null)
            {
                minID = 0;
            }

            else
            {
                minID = DataList[0].ID;
            }
        }

        return minID;
    }

    public static bool OpenAccountLevelCheck()
    {
        // Only the first row's Open_Level is checked, and the check is inclusive: Open_Level 20
        // with account level 20 returns true, and account level 19 returns false.
        if (m_table[0].Open_Level <= UserInfo.Instance.UserInfoData.accountInfo.level)
        {
            return true;
        }

        else
        {
            return false;
        }
    }
}

public class ConstellationTableData : BaseProperty
{
    [XmlAttribute("Open_Level")]
    public int Open_Level;
    [XmlAttribute("Star_Level")]
    public int Star_Level;
    [XmlAttribute("Star_No")]
    public int Star_No;
    [XmlAttribute("Rate")]
    public int Rate;
    [XmlAttribute("EssenceID")]
    public int EssenceID;
    [XmlAttribute("Essence")]
    public int Essence;
    [XmlAttribute("Gold")]
    public int Gold;

    [XmlIgnore]
    private OptionTypeEnum _optionType;
    [XmlAttribute("OptionType")]
    public OptionTypeEnum OptionType
    {
        get
        {
            return _optionType;
        }

        set
        {
            // The lookup runs whenever the attribute is assigned, including during XML
            // deserialization, so OptionData reflects OptionTable's contents at that time.
            _optionType = value;
            OptionData = OptionTable.GetPropertyFromOptionType(value);
        }
    }
    public OptionTableData OptionData;

    [XmlAttribute("Option_Count")]
    public int Option_Count;

    [XmlIgnore]
    private OptionTypeEnum _add_Option_Type;
    [XmlAttribute("Add_Option_Type")]
    public OptionTypeEnum Add_Option_Type
    {
        get
        {
            return _add_Option_Type;
        }

        set
        {
            _add_Option_Type = value;
            Add_Option_Data = OptionTable.GetPropertyFromOptionType(value);
        }
    }
    public OptionTableData Add_Option_Data;

    [XmlAttribute("Add_Option_Count")]
    public int Add_Option_Count;
    [XmlAttribute("Simbol_Icon")]
    public string Simbol_Icon;
    [XmlAttribute("Constellation_Image")]
    public string Constellation_Image;
    [XmlAttribute("Next_ID")]
    public int Next_ID;
    [XmlAttribute("OpenToolTip")]
    public string OpenToolTip;
}
