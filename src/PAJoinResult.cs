/// <summary>
/// Join outcomes, with kSuccess at 0, then play point, jewel and daily limit failures.
/// </summary>
public enum PAJoinResult
{
	kSuccess,
	kNotEnoughPlayPoint,
	kNotEnoughJewel,
	kDailyAllUse
}
