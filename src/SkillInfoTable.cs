/*
 * Binds the Skill elements of a SkillInfoTable XML document to SkillInfoTableData rows in the
 * inherited DataList.
 */
using System.Xml.Serialization;
using UnityEngine;


[XmlRootAttribute("SkillInfoTable")]
public class SkillInfoTable : Table<SkillInfoTableData>
{
	[XmlArrayAttribute("SkillInfoTables")]
	[XmlArrayItemAttribute("Skill")]
	public SkillInfoTableData[] SkillInfoList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}
