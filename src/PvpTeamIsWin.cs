/*
 * Match results. kNone is -1, so the default value 0 is kWin.
 */
using System.ComponentModel;

public enum PvpTeamIsWin
{
	[Description("None")]
	kNone = -1,
	[Description("Win")]
	kWin,
	[Description("Lose")]
	kLose,
	[Description("Draw")]
	kDraw,
	[Description("GiveUp")]
	kGiveUp
}
