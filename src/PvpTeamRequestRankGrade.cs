/*
 * Team rank grades with the same names, values 0 to 10 and Description labels as
 * PvpArenaRequestRankGrade, with NONE first and GUARDIAN last.
 */
using System.ComponentModel;

public enum PvpTeamRequestRankGrade
{
	[Description("None")]
	NONE,
	[Description("Iron")]
	IRON,
	[Description("Bronze")]
	BRONZE,
	[Description("Silver")]
	SILVER,
	[Description("Gold")]
	GOLD,
	[Description("Quartz")]
	QUARTZ,
	[Description("Ruby")]
	RUBY,
	[Description("Diamond")]
	DIAMOND,
	[Description("Challenger")]
	CHALLENGER,
	[Description("Champion")]
	CHAMPION,
	[Description("Guardian")]
	GUARDIAN
}
