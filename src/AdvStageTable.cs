/*
 * Answers adventure stage queries from the rows in Table<AdvStageTableData>.DataList. It sums
 * clear points for an area, sums the user's earned stars from UserInfo, walks the NextStage links
 * backwards, and reads the first stage ID.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("AdvStageTable")]
public class AdvStageTable : Table<AdvStageTableData>
{
	/// <summary>
	/// The getter and setter forward to the static DataList, so deserializing the XML fills the
	/// shared storage that every static method here reads.
	/// </summary>
	[XmlArray("AdvStages"),XmlArrayItem("AdvStage")]public AdvStageTableData[] AdvStageList
	{
		get{return Table<AdvStageTableData>.DataList;}
		set{Table<AdvStageTableData>.DataList = value;}
	}

	/// <summary>
	/// The sum is cumulative: every row in the area with DifficultyGrade at or below level counts,
	/// so level 2 includes grade 1 and grade 2 stages.
	/// </summary>
	public static int GetStarTotalCountByLevel(int areaIdx, int level)
	{
		int count = 0;

		for (int i = 0; i < Table<AdvStageTableData>.DataList.Length; i++) 
		{
			if (Table<AdvStageTableData>.DataList[i].AreaType == areaIdx &&
				Table<AdvStageTableData>.DataList[i].DifficultyGrade <= level) 
			{
				count += Table<AdvStageTableData>.DataList[i].GetClearPoint;
			}
		}

		return count;
	}

	public static int GetStarMyCountByLevel(int areaIdx, int level)
	{
		int count = 0;
		// Each key is looked up as a stage row, and only stars from stages whose grade equals
		// level exactly are added.
		foreach (System.Collections.Generic.KeyValuePair<int, int> item in UserInfo.Instance.UserInfoData.adv_area_info[areaIdx].levelGetStarCount[level])
		{
			if (Table<AdvStageTableData>.GetProperty(item.Key).DifficultyGrade == level)
			{
				count += item.Value;
			}
		}
		return count;
	}

	/// <summary>
	/// Scans for the first row whose NextStage equals stageIdx and returns its ID, or 0 if no stage
	/// leads to it.
	/// </summary>
	public static int GetBeforeStageID(int stageIdx)
	{
		int idx = 0;
		
		for (int i = 0; i < Table<AdvStageTableData>.DataList.Length; i++) 
		{
			if (Table<AdvStageTableData>.DataList[i].NextStage == stageIdx) 
			{
				idx = Table<AdvStageTableData>.DataList[i].ID;
				break;
			}		
		}
		
		return idx;
	}

	public static int GetStageFirstID()
	{
		// Returns 0 when the table is not loaded or is empty.
		if (Table<AdvStageTableData>.DataList != null && Table<AdvStageTableData>.DataList.Length > 0 )
		{
			return Table<AdvStageTableData>.DataList[0].ID;
		}
		return 0;
	}
}
