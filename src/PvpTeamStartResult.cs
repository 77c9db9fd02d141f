/// <summary>
/// Team PvP start outcomes, with kSuccess at 0 and failure reasons from 1 to 6.
/// </summary>
public enum PvpTeamStartResult
{
	kSuccess,
	kNotEnoughPlaypoint,
	kSeasonStartWait,
	kNoMatchPlayer,
	kNotEnoughJewel,
	kDailyAllUse,
	kNoPvpMatchMember
}
