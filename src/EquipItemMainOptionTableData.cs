/*
 * Gives the main option stat an equipment item has at its next enchant level. Rows are keyed by
 * star, rarity, slot and EnchantLevel and hold one column per stat. GetAfterEnchantValue finds the
 * row, then picks the column that matches the option type.
 */
using UnityEngine;
using System.Xml.Serialization;

[XmlRoot("EquipItemMainOptionTable")]
public class EquipItemMainOptionTable : Table<EquipItemMainOptionTableData>
{
	[XmlArray("EquipItemMainOptions"),XmlArrayItem("EquipItemMainOption")]public EquipItemMainOptionTableData[] EquipItemMainOptionList
	{
		get{return Table<EquipItemMainOptionTableData>.DataList;}
		set{Table<EquipItemMainOptionTableData>.DataList = value;}
	}

	/// <summary>
	/// Returns 0 in three cases that callers cannot tell apart: the enchant cap is reached, no row
	/// matches, or the option type has no mapped column.
	/// </summary>
	public static int GetAfterEnchantValue(int grade, int enchant, EquipEnum.Rarity rare, EquipEnum.Place slot, OptionTypeEnum mainOption)
	{
		int value = 0;

		// An enchant of 20 or more skips the lookup entirely, so no level above 20 is ever read
		// from the table.
		if (enchant < 20)
		{
			// Matches EnchantLevel against enchant + 1, so an item at enchant 0 reads the level 1
			// row. If several rows share the same key, the first one wins.
			EquipItemMainOptionTableData data = System.Array.Find(DataList, delegate(EquipItemMainOptionTableData val)
				{ return val.Star == grade &&
						val.Rare == rare &&
						val.Equip_Type == slot &&
						val.EnchantLevel == (enchant + 1); });

			if (data != null)
			{
				// Each listed option type reads exactly one column, and both flat and rate types
				// map to separate fields. An option type missing from this chain leaves value at
				// 0, so a new stat needs a new branch here.
				if (mainOption == OptionTypeEnum.kMAX_HP_PLUS)
					value = data.HP;
				else if (mainOption == OptionTypeEnum.kMAX_HP_RATE)
					value = data.HP_Rate;
				else if (mainOption == OptionTypeEnum.kATTACK_PLUS)
					value = data.Attack;
				else if (mainOption == OptionTypeEnum.kATTACK_RATE)
					value = data.Attack_Rate;
				else if (mainOption == OptionTypeEnum.kDEFENCE_PLUS)
					value = data.Defens;
				else if (mainOption == OptionTypeEnum.kDEFENCE_RATE)
					value = data.Defens_Rate;
				else if (mainOption == OptionTypeEnum.kCRITICAL_DAMAGE_PLUS)
					value = data.Critical_Damage;
				else if (mainOption == OptionTypeEnum.kCRITICAL_PLUS)
					value = data.Critical_Rate;
				else if (mainOption == OptionTypeEnum.kEVASION_PLUS)
					value = data.Evasion_Rate;
				else if (mainOption == OptionTypeEnum.kACCURACY_PLUS)
					value = data.Accuracy_Rate;
				else if (mainOption == OptionTypeEnum.kATTACK_SPEED_RATE)
					value = data.Attack_Speed;
				else if (mainOption == OptionTypeEnum.kRUN_SPEED_RATE)
					value = data.Move_Speed;

			}
		}

		return value;
	}
}

/// <summary>
/// Only the single column chosen by GetAfterEnchantValue is read for a given option type. The other
/// stat columns in the row are ignored for that call.
/// </summary>
public class EquipItemMainOptionTableData : BaseProperty
{
	[XmlAttribute("Star")]public int Star;
	[XmlAttribute("Rare")]public EquipEnum.Rarity Rare;
	[XmlAttribute("Equip_Type")]public EquipEnum.Place Equip_Type;
	[XmlAttribute("EnchantLevel")]public int EnchantLevel;			// 강화 레벨
	[XmlAttribute("HP")]public int HP;								// 생명
	[XmlAttribute("HP_Rate")]public int HP_Rate;					// 생명 비율
	[XmlAttribute("Attack")]public int Attack;						// 공격력
	[XmlAttribute("Attack_Rate")]public int Attack_Rate;			// 공격력 비율
	[XmlAttribute("Defens")]public int Defens;						// 방어력
	[XmlAttribute("Defens_Rate")]public int Defens_Rate;			// 방어력 비율
	[XmlAttribute("Critical_Damage")]public int Critical_Damage;	// 치명공격시 증가 대미지
	[XmlAttribute("Critical_Rate")]public int Critical_Rate;		// 치명 발동확률
	[XmlAttribute("Evasion_Rate")]public int Evasion_Rate;			// 회피율
	[XmlAttribute("Accuracy_Rate")]public int Accuracy_Rate;		// 명중율
	[XmlAttribute("Attack_Speed")]public int Attack_Speed;			// 공격속도
	[XmlAttribute("Move_Speed")]public int Move_Speed;				// 이동속도
}
