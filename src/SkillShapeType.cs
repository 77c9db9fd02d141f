/*
 * Skill area shapes. kNone is -1 and the rest run from 0 to 7, each Description giving a Korean
 * label followed by a number.
 */
using System.ComponentModel;

public enum SkillShapeType
{
	[Description("None")]
	kNone = -1,
	[Description("범위형: 140")]
	kRange,
	[Description("대상 지정 범위형: 140")]
	kTargetRange,
	[Description("방향형: 50")]
	kDirection,
	[Description("유도형: 35")]
	kGuidance,
	[Description("도탄형: 35")]
	kChain,
	[Description("콘형: 10")]
	kCorn,
	[Description("라인형: 330")]
	kLine,
	[Description("멀티형: 130")]
	kMultiShot
}
