/// <summary>
/// Empty class that declares no fields at all.
/// </summary>
public class C2S_GetPvpTeamPreSeasonReward
{
}
