/*
 * Loads guild skill rows from XML and selects the grade-0 rows as the default set. Each row names
 * an option through OptionType, and OptionData looks that option up in OptionTable on each read.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

[XmlRootAttribute("GuildSkillTable")]
public class GuildSkillTable : Table<GuildSkillData>
{
	[XmlArrayAttribute("GuildSkills")]
	[XmlArrayItemAttribute("GuildSkill")]
	public GuildSkillData[] GuildSkillList
	{
		get { return DataList; }
		set { DataList = value; }
	}

	/// <summary>
	/// Filters m_table rather than DataList, returning a List of every row whose Grade is 0; the
	/// list is empty when no row has grade 0.
	/// </summary>
	public static List<GuildSkillData> GetDefaultData()
	{		
		return m_table.FindAll(val => val.Grade.Equals(0));
	}
}

public class GuildSkillData
	: BaseProperty
{
	[XmlAttributeAttribute("Grade")]
	public int Grade;
	[XmlAttributeAttribute("Guild_Point")]
	public int Guild_Point;
	[XmlAttributeAttribute("SkillType")]
	public GuildSkillType SkillType; 
	[XmlAttributeAttribute("OptionType")]
	public OptionTypeEnum OptionType; 
	[XmlAttributeAttribute("OptionPoint")]
	public int OptionPoint;
	[XmlAttributeAttribute("Next_ID")]
	public int Next_ID;
	[XmlAttributeAttribute("Icon")]
	public string Icon;
	[XmlAttributeAttribute("Buff_Icon")]
	public string Buff_Icon;
	[XmlAttributeAttribute("ToolTip")]
	public string ToolTip;
	[XmlAttributeAttribute("UpText_1")]
	public string UpText_1;
	[XmlAttributeAttribute("UpText_2")]
	public string UpText_2;

	[XmlIgnore]
	public OptionTableData OptionData { get { return OptionTable.GetPropertyFromOptionType(OptionType); } }
}
