/*
 * Loads staff rows from XML. Each row holds StaffList as one unparsed string plus a ShowPosition
 * integer, and the table offers no lookup helpers.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRootAttribute("StaffTable")]
public class StaffTable : Table<StaffTableData>
{
	[XmlArrayAttribute("StaffTableDatas")]
	[XmlArrayItemAttribute("StaffTableData")]
	public StaffTableData[] StaffTableDataList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

public class StaffTableData
	: BaseProperty
{
	[XmlAttributeAttribute("StaffList")]
	public string StaffList;
	[XmlAttributeAttribute("ShowPosition")]
	public int ShowPosition;
}
