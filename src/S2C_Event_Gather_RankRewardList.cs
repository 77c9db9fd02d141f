/// <summary>
/// Carries only an int result code; no reward list field.
/// </summary>
public class S2C_Event_Gather_RankRewardList
{
    public int result;
}
