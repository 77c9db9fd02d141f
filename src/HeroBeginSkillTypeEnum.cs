/*
 * Conditions that can gate a hero skill's start, with values 0 to 5, each carrying a Description
 * label.
 */
using System.ComponentModel;

public enum HeroBeginSkillTypeEnum
{
	[Description("행동 확률")]
	kActiveRate,
	[Description("체력%이상")]
	kHitPoint,
	[Description("사거리(이하)")]
	kAttackDistanceOut,
	[Description("사거리(이상)")]
	kAttackDistanceIn,
	[Description("대기 시간(이상)")]
	kAgroTime,
	[Description("Team Debuff Check")]
	kCheckTeamDebuff,
}
