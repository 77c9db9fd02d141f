/// <summary>
/// Carries only an int result code, no reward details.
/// </summary>
public class S2C_GetPvpTeamPreSeasonReward
{
    public int result;
}
