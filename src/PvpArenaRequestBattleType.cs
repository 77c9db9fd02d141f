/*
 * Arena battle request types. NONE is -1, so TEAM takes 0 and becomes the default value.
 */
using System.ComponentModel;

public enum PvpArenaRequestBattleType
{
	[Description("None")]
	NONE = -1,
	[Description("Team")]
	TEAM,
	[Description("Arena")]
	ARENA
}
