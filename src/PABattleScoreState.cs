/*
 * Battle score events NONE, KILL, ASSIST and DIE, numbered 0 to 3, each with a matching
 * Description label.
 */
using System.ComponentModel;

public enum PABattleScoreState
{
	[Description("None")]
	NONE,
	[Description("Kill")]
	KILL,
	[Description("Assist")]
	ASSIST,
	[Description("Die")]
	DIE
}
