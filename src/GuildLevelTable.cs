/*
 * Loads guild level rows from XML into the inherited DataList and adds a lookup by level number.
 */
using UnityEngine;
using System.Xml;

using System.Xml.Serialization;


[XmlRoot("GuildLevelTable")]
public class GuildLevelTable : Table<GuildLevelTableData>
{
	[XmlArray("GuildLevels")]
	[XmlArrayItem("GuildLevel")]
	public GuildLevelTableData[] GuildLevelTableData
	{
		get { return DataList; }
		set { DataList = value; }
	}

	/// <summary>
	/// Matches rows on their Level attribute through m_table's Find predicate, not on the inherited
	/// ID.
	/// </summary>
	public static GuildLevelTableData GetLevelProperty(int level)
	{
		return m_table.Find(val => val.Level == level);
	}
}

public class GuildLevelTableData : BaseProperty
{
    #region xml Parsing variable

    [XmlAttribute("Level")]
    public int Level;

    [XmlAttribute("Exp")]
    public int Exp;

    [XmlAttribute("Guild_Point")]
    public int Guild_Point;
    #endregion
}
