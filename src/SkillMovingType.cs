/*
 * Skill movement kinds. kNone is -1 and the rest run from 0 to 5, each with a Korean Description
 * label, some of which include numbers.
 */
using System.ComponentModel;

public enum SkillMovingType
{
	[Description("None")]
	kNone = -1,
	[Description("돌진: 35")]
	kRush,
	[Description("관통: 100")]
	kRushPeirce,
	[Description("워프: 5")]
	kWarp,
	[Description("보장: 20")]
	kAssure,
	[Description("이동 종료")]
	kMoveEnd,
	[Description("워프 복귀")]
	kWarpReturn
}
