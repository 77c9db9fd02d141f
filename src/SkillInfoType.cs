/*
 * Skill categories numbered 0 to 2, with Description labels that match the names.
 */
using System.ComponentModel;

public enum SkillInfoType
{
	[Description("NormalAttack")]
	kNormalAttack,
	[Description("ActiveSkill")]
	kActiveSkill,
	[Description("PassiveSkill")]
	kPassiveSkill
}
