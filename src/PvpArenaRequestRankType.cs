/*
 * Arena rank scopes. NONE is -1, so ALL, at 0, is the default value.
 */
using System.ComponentModel;

public enum PvpArenaRequestRankType
{
	[Description("None")]
	NONE = -1,
	[Description("All")]
	ALL,
	[Description("Group")]
	GROUP
}
