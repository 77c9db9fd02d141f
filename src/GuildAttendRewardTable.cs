/*
 * Loads guild attendance reward rows from XML into the inherited DataList and lets callers pick
 * every row for one attendance type. Each row carries an Attend_Min/Attend_Max pair, up to three
 * item ID/count pairs, an icon name and tooltip text.
 */
using System.Xml.Serialization;
using UnityEngine;
using System;

[XmlRootAttribute("GuildAttendRewardTable")]
public class GuildAttendRewardTable : Table<GuildAttendRewardData>
{
	[XmlArrayAttribute("GuildAttendRewards")]
	[XmlArrayItemAttribute("GuildAttendReward")]
	public GuildAttendRewardData[] GuildAttendRewardList
	{
		get { return DataList; }
		set { DataList = value; }
	}

	/// <summary>
	/// Returns a new array of all non-null rows whose Attend_Type matches, in table order, or an
	/// empty array when none match.
	/// </summary>
	public static GuildAttendRewardData[] GetRewardType(int type)
	{
		return System.Array.FindAll(DataList, val => val != null && val.Attend_Type.Equals(type));
	}
}

public class GuildAttendRewardData
	: BaseProperty
{
	[XmlAttributeAttribute("Attend_Type")]
	public int Attend_Type;
	[XmlAttributeAttribute("Attend_Min")]
	public int Attend_Min;
	[XmlAttributeAttribute("Attend_Max")]
	public int Attend_Max;
	[XmlAttributeAttribute("Item_ID1")]
	public int Item_ID1;
	[XmlAttributeAttribute("Item_Count1")]
	public int Item_Count1;
	[XmlAttributeAttribute("Item_ID2")]
	public int Item_ID2;
	[XmlAttributeAttribute("Item_Count2")]
	public int Item_Count2;
	[XmlAttributeAttribute("Item_ID3")]
	public int Item_ID3;
	[XmlAttributeAttribute("Item_Count3")]
	public int Item_Count3;
	[XmlAttributeAttribute("Reward_Icon")]
	public string Reward_Icon;
	[XmlAttributeAttribute("ToolTip")]
	public string ToolTip;
}
