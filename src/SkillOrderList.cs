using System;

/// <summary>
/// A hero's saved skill order (by hero table id), as the server keeps it.
/// </summary>
public class SkillOrderList
{
	public int hero_table_id;
	public SkillOrderInfo[] skill_order_info_list = new SkillOrderInfo[0];

	public int Count
	{
		get { return skill_order_info_list == null ? 0 : skill_order_info_list.Length; }
	}

	/// <summary>
	/// The entry at the 1-based place idx, or null.
	/// </summary>
	public SkillOrderInfo GetSkillInfoFromIdx(int idx)
	{
		if (skill_order_info_list == null) return null;
		return Array.Find(skill_order_info_list, info => info != null && info.skill_idx == idx);
	}

	/// <summary>
	/// The entry of skillId, or of the skill of the same group (an enchanted level of it).
	/// </summary>
	public SkillOrderInfo GetSkillInfo(int skillId)
	{
		if (skill_order_info_list == null) return null;
		SkillOrderInfo result = Array.Find(skill_order_info_list, info => info != null && info.skill_id == skillId);
		SkillInfoTableData skill = Table<SkillInfoTableData>.GetProperty(skillId);
		if (result == null && skill != null)
		{
			result = Array.Find(skill_order_info_list, info =>
			{
				SkillInfoTableData orderSkill = info == null ? null : Table<SkillInfoTableData>.GetProperty(info.skill_id);
				return orderSkill != null && orderSkill.SkillGroup.Equals(skill.SkillGroup);
			});
		}
		return result;
	}
}
