/// <summary>
/// Reply to fetching one mail or all of them; fetch_count is how many were taken.
/// </summary>
public class S2C_Mail_Fetch
{
    public int result;
    public int fetch_count;
}
