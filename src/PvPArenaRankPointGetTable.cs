/*
 * Reads PvpArenaRankPointGet elements into rows kept in the inherited DataList, each carrying an
 * Icon string and eight point values.
 */
using System.Xml.Serialization;


[XmlRoot("PvpArenaRankPointGetTable")]
public class PvpArenaRankPointGetTable : Table<PvpArenaRankPointGetTableData>
{
	[XmlArray("PvpArenaRankPointGets")]
	[XmlArrayItem("PvpArenaRankPointGet")]
	public PvpArenaRankPointGetTableData[] PvpArenaRankPointGetList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class PvpArenaRankPointGetTableData : BaseProperty
{
    #region xml Parsing variable
    [XmlAttribute("Icon")]
    public string Icon;

	/// <summary>
	/// The eight point values are separate fields, not an array, so code that picks one by number
	/// has to name GetPoint1 to GetPoint8 explicitly. A ninth value would need its own new field
	/// and attribute.
	/// </summary>
	[XmlAttribute("GetPoint1")]
	public int GetPoint1;

	[XmlAttribute("GetPoint2")]
	public int GetPoint2;

	[XmlAttribute("GetPoint3")]
	public int GetPoint3;

	[XmlAttribute("GetPoint4")]
	public int GetPoint4;

	[XmlAttribute("GetPoint5")]
	public int GetPoint5;

	[XmlAttribute("GetPoint6")]
	public int GetPoint6;

	[XmlAttribute("GetPoint7")]
	public int GetPoint7;

	[XmlAttribute("GetPoint8")]
	public int GetPoint8;

    #endregion
}
