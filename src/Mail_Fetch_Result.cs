/// <summary>
/// Mail fetch outcomes, with Success at 0 and two failure codes after it.
/// </summary>
public enum Mail_Fetch_Result
{
	Success,
	kNotGuild,
	kFullTownResource
}
