/*
 * Skill apply targets whose Description strings ALL_ENEMY, SELF and TEAM differ from the member
 * names.
 */
using System.ComponentModel;

public enum SkillApplyTarget
{
	[Description("ALL_ENEMY")]
	kEnemy,
	[Description("SELF")]
	kSelf,
	[Description("TEAM")]
	kAlly
}
