/*
 * Defines two XML-backed tables for plunder missions. Reward rows carry a group, a weekly day type
 * and a required mission point count. Target rows describe each grade and difficulty's objects,
 * gates, guardians and hero lineups. Both tables keep their rows in the inherited DataList through
 * the list properties below. Target rows copy flat XML attributes into arrays, so object IDs and
 * per-object hero IDs can be read by index as well as by name.
 */
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 약탈전쟁 개편 마스터 데이터 테이블 파일
/// - 약탈전쟁 보상 단계 정보 테이블 : 3등급, 2등급, 1등급, 에이스, 마스터
/// - 약탈전쟁 보상 테이블 : 일일판, 주간판
/// - 약탈전쟁 목표 정보 테이블
/// </summary>

#region xml 직렬화 : 약탈전쟁 보상 단계 정보 테이블
[XmlRootAttribute("PlunderMissionRewardTable")]
public class PlunderMissionRewardTable : Table<PlunderMissionRewardTableData>
{
	[XmlArrayAttribute("PlunderMissionRewards")]
	[XmlArrayItemAttribute("PlunderMissionReward")]
	public PlunderMissionRewardTableData[] PlunderMissionRewardList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

/// <summary>
/// One reward row: NeedMissionPoint is the point threshold and the Reward* fields name what the row
/// grants. No member here looks these IDs up in other tables.
/// </summary>
public class PlunderMissionRewardTableData : BaseProperty
{
	[XmlAttributeAttribute("RewardGroup")]
	public int RewardGroup;
    [XmlAttributeAttribute("WeeklyDayType")]
    public int WeeklyDayType;
    [XmlAttributeAttribute("NeedMissionPoint")]
    public int NeedMissionPoint;

    [XmlAttributeAttribute("RewardItemID")]
    public int RewardItemID;
    [XmlAttributeAttribute("RewardItemCount")]
    public int RewardItemCount;

    [XmlAttributeAttribute("RewardHeroID")]
    public int RewardHeroID;

    [XmlAttributeAttribute("RewardEquipItemID")]
    public int RewardEquipItemID;
}
#endregion

#region xml 직렬화 : 약탈전쟁 목표 정보 테이블
[XmlRootAttribute("PlunderMissionTargetTable")]
public class PlunderMissionTargetTable : Table<PlunderMissionTargetTableData>
{
	[XmlArrayAttribute("PlunderMissionTargets")]
	[XmlArrayItemAttribute("PlunderMissionTarget")]
	public PlunderMissionTargetTableData[] PlunderMissionTargetList
	{
		get { return DataList; }
		set { DataList = value; }
	}
}

/// <summary>
/// One target row, identified by GroupID and DifficultyLevel, holding six object IDs, three gate
/// IDs, six guardian ID/level pairs and hero IDs for each object.
/// </summary>
public class PlunderMissionTargetTableData : BaseProperty
{
	[XmlAttributeAttribute("GroupID")]
	public int GroupID;
	[XmlAttributeAttribute("GradeName")]
	public string GradeName;
    [XmlAttributeAttribute("DifficultyLevel")]
    public int DifficultyLevel;

    [XmlAttributeAttribute("AttributeID")]
    public int AttributeID;

    /// <summary>
    /// XmlIgnore stops the serializer from handling this array itself; the ObjID1 to ObjID6
    /// properties read and write slots 0 to 5 instead. The initializer runs at construction, before
    /// deserialization calls those setters.
    /// </summary>
    [XmlIgnoreAttribute]
    public int[] ObjIDs = new int[6];
    [XmlAttributeAttribute("ObjID1")]
    public int ObjID1 { get { return ObjIDs[0]; } set { ObjIDs[0] = value; } }
    [XmlAttributeAttribute("ObjID2")]
    public int ObjID2 { get { return ObjIDs[1]; } set { ObjIDs[1] = value; } }
    [XmlAttributeAttribute("ObjID3")]
    public int ObjID3 { get { return ObjIDs[2]; } set { ObjIDs[2] = value; } }
    [XmlAttributeAttribute("ObjID4")]
    public int ObjID4 { get { return ObjIDs[3]; } set { ObjIDs[3] = value; } }
    [XmlAttributeAttribute("ObjID5")]
    public int ObjID5 { get { return ObjIDs[4]; } set { ObjIDs[4] = value; } }
    [XmlAttributeAttribute("ObjID6")]
    public int ObjID6 { get { return ObjIDs[5]; } set { ObjIDs[5] = value; } }

    /// <summary>
    /// The three gate IDs are plain fields with no array behind them, so they can only be read by
    /// name.
    /// </summary>
    [XmlAttributeAttribute("GateID_1")]
    public int GateID_1;
    [XmlAttributeAttribute("GateID_2")]
    public int GateID_2;
    [XmlAttributeAttribute("GateID_3")]
    public int GateID_3;

    /// <summary>
    /// Guardian IDs and levels are separate numbered fields rather than arrays; GuardianLevel_n
    /// shares its number with GuardianID_n.
    /// </summary>
    [XmlAttributeAttribute("GuardianID_1")]
    public int GuardianID_1;
	[XmlAttributeAttribute("GuardianLevel_1")]
	public int GuardianLevel_1;

	[XmlAttributeAttribute("GuardianID_2")]
	public int GuardianID_2;
	[XmlAttributeAttribute("GuardianLevel_2")]
	public int GuardianLevel_2;

	[XmlAttributeAttribute("GuardianID_3")]
	public int GuardianID_3;
	[XmlAttributeAttribute("GuardianLevel_3")]
	public int GuardianLevel_3;

	[XmlAttributeAttribute("GuardianID_4")]
	public int GuardianID_4;
	[XmlAttributeAttribute("GuardianLevel_4")]
	public int GuardianLevel_4;

	[XmlAttributeAttribute("GuardianID_5")]
	public int GuardianID_5;
	[XmlAttributeAttribute("GuardianLevel_5")]
	public int GuardianLevel_5;

	[XmlAttributeAttribute("GuardianID_6")]
	public int GuardianID_6;
	[XmlAttributeAttribute("GuardianLevel_6")]
	public int GuardianLevel_6;

    /// <summary>
    /// Each ObjnHeroIDs array backs the HeroIDn_m properties for object slot n, with HeroIDn_1 at
    /// index 0 and HeroIDn_2 at index 1.
    /// </summary>
    [XmlIgnoreAttribute]
    public int[] Obj1HeroIDs = new int[2];
    [XmlAttributeAttribute("HeroID1_1")]
    public int HeroID1_1 { get { return Obj1HeroIDs[0]; } set { Obj1HeroIDs[0] = value; } }
    [XmlAttributeAttribute("HeroID1_2")]
    public int HeroID1_2 { get { return Obj1HeroIDs[1]; } set { Obj1HeroIDs[1] = value; } }
    [XmlIgnoreAttribute]
    public int[] Obj2HeroIDs = new int[2];
    [XmlAttributeAttribute("HeroID2_1")]
    public int HeroID2_1 { get { return Obj2HeroIDs[0]; } set { Obj2HeroIDs[0] = value; } }
    [XmlAttributeAttribute("HeroID2_2")]
    public int HeroID2_2 { get { return Obj2HeroIDs[1]; } set { Obj2HeroIDs[1] = value; } }
    [XmlIgnoreAttribute]
    public int[] Obj3HeroIDs = new int[2];
    [XmlAttributeAttribute("HeroID3_1")]
    public int HeroID3_1 { get { return Obj3HeroIDs[0]; } set { Obj3HeroIDs[0] = value; } }
    [XmlAttributeAttribute("HeroID3_2")]
    public int HeroID3_2 { get { return Obj3HeroIDs[1]; } set { Obj3HeroIDs[1] = value; } }
    [XmlIgnoreAttribute]
    public int[] Obj4HeroIDs = new int[2];
    [XmlAttributeAttribute("HeroID4_1")]
    public int HeroID4_1 { get { return Obj4HeroIDs[0]; } set { Obj4HeroIDs[0] = value; } }
    [XmlAttributeAttribute("HeroID4_2")]
    public int HeroID4_2 { get { return Obj4HeroIDs[1]; } set { Obj4HeroIDs[1] = value; } }
    [XmlIgnoreAttribute]
    public int[] Obj5HeroIDs = new int[2];
    [XmlAttributeAttribute("HeroID5_1")]
    public int HeroID5_1 { get { return Obj5HeroIDs[0]; } set { Obj5HeroIDs[0] = value; } }
    [XmlAttributeAttribute("HeroID5_2")]
    public int HeroID5_2 { get { return Obj5HeroIDs[1]; } set { Obj5HeroIDs[1] = value; } }
    /// <summary>
    /// Object slot 6 holds three heroes rather than two, so a third property, HeroID6_3, maps to
    /// index 2. Code that loops over the per-object hero arrays has to use each array's own Length.
    /// </summary>
    [XmlIgnoreAttribute]
    public int[] Obj6HeroIDs = new int[3];
    [XmlAttributeAttribute("HeroID6_1")]
    public int HeroID6_1 { get { return Obj6HeroIDs[0]; } set { Obj6HeroIDs[0] = value; } }
    [XmlAttributeAttribute("HeroID6_2")]
    public int HeroID6_2 { get { return Obj6HeroIDs[1]; } set { Obj6HeroIDs[1] = value; } }
    [XmlAttributeAttribute("HeroID6_3")]
    public int HeroID6_3 { get { return Obj6HeroIDs[2]; } set { Obj6HeroIDs[2] = value; } }
}
#endregion
