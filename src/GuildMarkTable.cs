/*
 * Binds GuildMarks/GuildMark XML elements to rows in the inherited DataList, each pairing a
 * Mark_ID number with a Mark_Icon string; no lookup is defined here.
 */
using System.Xml.Serialization;

[XmlRoot("GuildMarkTable")]
public class GuildMarkTable : Table<GuildMarkTableData>
{
    [XmlArray("GuildMarks")]
	[XmlArrayItem("GuildMark")]
	public GuildMarkTableData[] GuildMarkTableData
    {
        get { return DataList; }
        set { DataList = value; }
    }
}

public class GuildMarkTableData : BaseProperty
{
    #region xml Parsing variable
    [XmlAttribute("Mark_ID")]
    public int Mark_ID;

    [XmlAttribute("Mark_Icon")]
    public string Mark_Icon;
    #endregion
}
