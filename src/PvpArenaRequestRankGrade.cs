/*
 * Arena rank grades whose values rise from NONE at 0 to GUARDIAN at 10 in declaration order. Each
 * carries an English Description label that matches its name.
 */
using System.ComponentModel;

public enum PvpArenaRequestRankGrade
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
