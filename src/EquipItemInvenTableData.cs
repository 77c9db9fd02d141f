/*
 * Holds inventory expansion rows, each giving the slots added and the item and count it costs,
 * loaded from XML through EquipItemInvenList.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("EquipItemInvenTable")]
public class EquipItemInvenTable : Table<EquipItemInvenTableData>
{
	/// <summary>
	/// Setting this property replaces the whole shared static row array.
	/// </summary>
	[XmlArray("EquipItemInvens"),XmlArrayItem("EquipItemInven")]public EquipItemInvenTableData[] EquipItemInvenList
	{
		get{return Table<EquipItemInvenTableData>.DataList;}
		set{Table<EquipItemInvenTableData>.DataList = value;}
	}
}

public class EquipItemInvenTableData : BaseProperty
{
	[XmlAttribute("Add_Inven")]public int Add_Inven;			// 증가량
	[XmlAttribute("CostItemID")]public int CostItemID;		// 필요아이템 id
	[XmlAttribute("CostItemCount")]public int CostItemCount;	// 필요 수량
}
