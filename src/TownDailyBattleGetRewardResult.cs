/// <summary>
/// Daily battle reward outcomes: kSuccess_Harf_Reward at 0, kSuccess_AllClear_Reward at 1 and
/// kAlreadyGetReward at 2.
/// </summary>
public enum TownDailyBattleGetRewardResult
{
	kSuccess_Harf_Reward,
	kSuccess_AllClear_Reward,
	kAlreadyGetReward
}
