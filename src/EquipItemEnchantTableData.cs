/*
 * Holds enchant rows keyed by main item star, material star and the enchant step reached, each
 * with success rate, failure points and gold cost.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("EquipItemEnchantTable")]
public class EquipItemEnchantTable : Table<EquipItemEnchantTableData>
{
	[XmlArray("EquipItemEnchants"),XmlArrayItem("EquipItemEnchant")]public EquipItemEnchantTableData[] EquipItemEnchantList
	{
		get{return Table<EquipItemEnchantTableData>.DataList;}
		set{Table<EquipItemEnchantTableData>.DataList = value;}
	}

	/// <summary>
	/// Looks up the next step: mainEnchant 3 matches the row with Enchant_Step 4. Array.Find
	/// returns null when no row matches, so callers must handle null.
	/// </summary>
	public static EquipItemEnchantTableData GetAfterEnchantValue(int mainGrade, int mainEnchant, int materialGrade)
	{
		return System.Array.Find(DataList, delegate(EquipItemEnchantTableData data)
			{ return 
				data.Main_Star == mainGrade
					&& data.Enchant_Step == (mainEnchant + 1)
					&& data.Material_Star == materialGrade; 
			});
	}
}

/// <summary>
/// Each row should be unique on Main_Star, Material_Star and Enchant_Step, because lookups take the
/// first match.
/// </summary>
public class EquipItemEnchantTableData : BaseProperty
{
	[XmlAttribute("Main_Star")]public int Main_Star;
	[XmlAttribute("Material_Star")]public int Material_Star;
	[XmlAttribute("Enchant_Step")]public int Enchant_Step;			// 적용 후 수치
	[XmlAttribute("Enchant_Rate")]public int Enchant_Rate;			// 강화율
	[XmlAttribute("Fail_Point")]public int Fail_Point;				// 실패시 적립
	[XmlAttribute("Gold")]public int Gold;							// 필요 재화
}
