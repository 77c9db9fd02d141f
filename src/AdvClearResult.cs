/// <summary>
/// Result of an adventure clear (S2C_AdvClear.advClearResult); kAdvClearHack is 3, as the tower
/// clear reply also reads it.
/// </summary>
public enum AdvClearResult
{
	kAdvClearSuccess,
	kAdvClearFail,
	kAdvClearInvalidSession,
	kAdvClearHack,
	kNotAuthKey,
	kDifferentAuthKey
}
