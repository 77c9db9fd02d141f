/// <summary>
/// Purchase outcome codes from 0 to 9 in order, plus the explicit values 97 and 99.
/// </summary>
public enum InAppResult
{
	kSuccess,
	kFail,
	kEventOverDue,
	kPurchaseFail,
	kBuyCountOver,
	kInvenOver,
	kUnique,
	kCoolTime,
	kHacking,
	kMonthLimitTime,
	kHspError = 97,
	kUnkownErr = 99
}
