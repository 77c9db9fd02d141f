/*
 * Skill option kinds. kNone is -1, so the default value 0 is kDamaged. The Description labels
 * match the names.
 */
using System.ComponentModel;

public enum SkillOptionKind
{
	[Description("None")]
	kNone = -1,
	[Description("Damaged")]
	kDamaged,
	[Description("Buff")]
	kBuff,
	[Description("DeBuff")]
	kDeBuff,
	[Description("CrowdControl")]
	kCrowdControl,
	[Description("Heal")]
	kHeal,
	[Description("BuffClear")]
	kBuffClear
}
