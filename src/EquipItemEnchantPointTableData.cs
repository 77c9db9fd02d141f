/*
 * Converts an accumulated enchant point total into a rate bonus. Each row covers an inclusive
 * MinPoint to MaxPoint range, and XML deserialization fills the rows through
 * EquipItemEnchantPointList.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("EquipItemEnchantPointTable")]
public class EquipItemEnchantPointTable : Table<EquipItemEnchantPointTableData>
{
	[XmlArray("EquipItemEnchantPoints"),XmlArrayItem("EquipItemEnchantPoint")]public EquipItemEnchantPointTableData[] EquipItemEnchantPointList
	{
		get{return Table<EquipItemEnchantPointTableData>.DataList;}
		set{Table<EquipItemEnchantPointTableData>.DataList = value;}
	}

	public static int GetPointRate(int point)
	{
		int rate = 0;

		if (point > 0)
		{
			// Takes the first row whose inclusive range holds point, so if ranges overlap the
			// earliest row wins.
			EquipItemEnchantPointTableData data = System.Array.Find(DataList, delegate(EquipItemEnchantPointTableData val) 
				{ return val.MinPoint <= point && val.MaxPoint >= point; });
			if (data != null)
			{
				// Integer division truncates, so an Add_Rate of 250 gives 2. A point of zero or
				// less, or one with no matching row, gives 0.
				return data.Add_Rate / 100;
			}
		}

		return rate;
	}
}

public class EquipItemEnchantPointTableData : BaseProperty
{
	[XmlAttribute("MinPoint")]public int MinPoint;
	[XmlAttribute("MaxPoint")]public int MaxPoint;
	[XmlAttribute("Add_Rate")]public int Add_Rate;
}
