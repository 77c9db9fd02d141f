/*
 * Loads plunder mission point rows from XML and finds the row for a grade and difficulty pair. Six
 * per-object point attributes are stored in one array, so code can index them by object slot.
 */
using System.Xml.Serialization;
using UnityEngine;

[XmlRootAttribute("PlunderMissionPointTable")]
public class PlunderMissionPointTable : Table<PlunderMissionPointTableData>
{
	[XmlArrayAttribute("PlunderMissionPoints")]
	[XmlArrayItemAttribute("PlunderMissionPoint")]
	public PlunderMissionPointTableData[] PlunderMissionPointList
	{
		get { return DataList; }
		set { DataList = value; }
	}

	/// <summary>
	/// Linear scan that returns the first row whose PlunderGrade equals groupId and whose
	/// DifficultyLevel matches, or null if no row has that pair.
	/// </summary>
	public static PlunderMissionPointTableData getTargetPointTableData(int groupId, int difficultyLevel)
	{
		foreach(var data in DataList)
		{
			if(data.PlunderGrade == groupId
				&& data.DifficultyLevel == difficultyLevel)
			{
				return data;
			}
		}

		return null;
	}
}

public class PlunderMissionPointTableData
	: BaseProperty
{
	[XmlAttributeAttribute("PlunderGrade")]
	public int PlunderGrade;
	[XmlAttributeAttribute("DifficultyLevel")]
	public int DifficultyLevel;
	[XmlAttributeAttribute("MaxMissionPoint")]
	public int MaxMissionPoint;

	/// <summary>
	/// The field initializer creates this array when the row is constructed, so it already exists
	/// when the serializer calls the ObjeIDn_P0int setters. Slot 0 holds ObjeID1_P0int and slot 5
	/// holds ObjeID6_P0int.
	/// </summary>
	public int[] objPoints = new int[6];
	[XmlAttributeAttribute("ObjeID1_P0int")]
	public int ObjeID1_P0int{ get { return objPoints[0]; } set { objPoints[0] = value; } }
	[XmlAttributeAttribute("ObjeID2_P0int")]
	public int ObjeID2_P0int{ get { return objPoints[1]; } set { objPoints[1] = value; } }
	[XmlAttributeAttribute("ObjeID3_P0int")]
	public int ObjeID3_P0int{ get { return objPoints[2]; } set { objPoints[2] = value; } }
	[XmlAttributeAttribute("ObjeID4_P0int")]
	public int ObjeID4_P0int{ get { return objPoints[3]; } set { objPoints[3] = value; } }
	[XmlAttributeAttribute("ObjeID5_P0int")]
	public int ObjeID5_P0int{ get { return objPoints[4]; } set { objPoints[4] = value; } }
	[XmlAttributeAttribute("ObjeID6_P0int")]
	public int ObjeID6_P0int{ get { return objPoints[5]; } set { objPoints[5] = value; } }
}
