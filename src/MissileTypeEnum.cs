/*
 * Missile behaviours numbered 0 to 5, with kNone first, each carrying a Korean Description label.
 */
using System.ComponentModel;

public enum MissileTypeEnum
{
	[Description("없음")]
	kNone,
	[Description("유도 미사일")]
	kGuidance,
	[Description("직선 미사일")]
	kDirection,
	[Description("화살")]
	kArrow,
	[Description("다중 미사일")]
	kMultiShot,
	[Description("연속 미사일")]
	kChain
}
