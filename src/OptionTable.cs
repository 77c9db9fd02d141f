using System.Xml.Serialization;

[XmlRoot("OptionTable")]
public class OptionTable : Table<OptionTableData>
{
    [XmlArray("Options")]
    [XmlArrayItem("Option")]
    public OptionTableData[] OptionList
    {
        get { return DataList; }
        set { DataList = value; }
    }

    /// <summary>
    /// The row of an option type, or null.
    /// </summary>
    public static OptionTableData GetPropertyFromOptionType(OptionTypeEnum optionType)
    {
        return m_table.Find(row => row.OptionType == optionType);
    }
}

/// <summary>
/// The name of an option type and its divisor: 1 shows the value as a number, 100 as a percent.
/// </summary>
public class OptionTableData : BaseProperty
{
    [XmlAttribute("OptionType")]
    public OptionTypeEnum OptionType;
    [XmlAttribute("Divide_1")]
    public int Divide_1 = 1;
}
