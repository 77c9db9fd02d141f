/*
 * Loads plunder mission grade rows from XML and maps a row ID to that row's position in the loaded
 * DataList.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRootAttribute("PlunderMissionGradeTable")]
public class PlunderMissionGradeTable : Table<PlunderMissionGradeTableData>
{
	[XmlArrayAttribute("PlunderMissionGrades")]
	[XmlArrayItemAttribute("PlunderMissionGrade")]
	public PlunderMissionGradeTableData[] PlunderMissionGradeList
	{
		get { return DataList; }
		set { DataList = value; }
	}

    /// <summary>
    /// Scans in order and returns the index of the first row whose inherited ID equals id, or -1
    /// when no row matches, so callers must check for -1 before indexing DataList.
    /// </summary>
    public static int gradeIdToIdx(int id)
    {
        for (int i = 0; i < DataList.Length; i++)
        {
            if (DataList[i].ID == id)
                return i;
        }
        return -1;
    }
}

public class PlunderMissionGradeTableData
	: BaseProperty
{
	[XmlAttributeAttribute("PlunderGradeIcon")]
	public string PlunderGradeIcon;
	[XmlAttributeAttribute("ConditionPlunderGrade")]
	public int ConditionPlunderGrade;
	[XmlAttributeAttribute("PlunderMissionTargtGroup")]
	public int PlunderMissionTargtGroup;
	[XmlAttributeAttribute("PlunderMissionRewardID")]
	public int PlunderMissionRewardID;
}
