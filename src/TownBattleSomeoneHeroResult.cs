/// <summary>
/// Outcome codes for this request: kSuccess at 0 or kNotFoundUserUID at 1.
/// </summary>
public enum TownBattleSomeoneHeroResult
{
	kSuccess,
	kNotFoundUserUID
}
