/*
 * Team battle request types that mirror the arena version: NONE at -1, TEAM at 0 and ARENA at 1.
 */
using System.ComponentModel;

public enum PvpTeamRequestBattleType
{
	[Description("None")]
	NONE = -1,
	[Description("Team")]
	TEAM,
	[Description("Arena")]
	ARENA
}
