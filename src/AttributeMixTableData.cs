/*
 * Maps an XML AttributeMixTable document onto AttributeMixData rows held in the inherited
 * DataList, and looks up the mix row for a source item ID. Each row's ItemData and Result_ItemData
 * look up its item IDs in EquipItemTable again on every read.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[XmlRootAttribute("AttributeMixTable")]
public class AttributeMixTable : Table<AttributeMixData>
{
	[XmlArrayAttribute("AttributeMixs")]
	[XmlArrayItemAttribute("AttributeMix")]
	public AttributeMixData[] AttributeMixList
	{
		get { return DataList; }
		set { DataList = value; }
	}

	/// <summary>
	/// Returns the first non-null row whose ItemID matches, or null when none does, so a later row
	/// with the same ItemID is never reached.
	/// </summary>
	public static AttributeMixData GetPropertyItemID(int itemID)
	{
		var targetitem = Array.Find(DataList, rsh => rsh != null && rsh.ItemID == itemID);

		return targetitem;
	}
}

public class AttributeMixData
	: BaseProperty
{
	[XmlAttributeAttribute("ItemID")]
	public int ItemID;

    //필요수량
	[XmlAttributeAttribute("ItemCount")]
	public int ItemCount;

    //결과 아이템/수량
	[XmlAttributeAttribute("Result_ItemID")]
	public int Result_ItemID;
	[XmlAttributeAttribute("Result_ItemCount")]
	public int Result_ItemCount;

    //지불 아이템/개수
	[XmlAttributeAttribute("Pay_ItemID")]
	public int Pay_ItemID;
	[XmlAttributeAttribute("Pay_ItemCount")]
	public int Pay_ItemCount;

    //성공 확률
	[XmlAttributeAttribute("Rate")]
	public int Rate;

    [XmlIgnoreAttribute]
	public EquipItemTableData ItemData { get { return EquipItemTable.GetProperty(ItemID); } }
    [XmlIgnoreAttribute]
	public EquipItemTableData Result_ItemData { get { return EquipItemTable.GetProperty(Result_ItemID); } }
}
