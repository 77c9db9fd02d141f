/// <summary>
/// The player's team battle season: plays and tickets, points, ranks (overall and in the group,
/// each out of how many players),
/// games, the seconds until the season ends, the next one starts and a play point comes back,
/// and the state of last season's reward (0 ready, 1 taken, 2 none).
/// </summary>
public class S2C_Pvp_Team_Info
{
    public int result;
    public int pvp_play_point;
    public int pvp_Jewel_Count;
    public int cur_season_point;
    public int cur_season_rank;
    public int cur_season_group;
    public int cur_season_group_rank;
    public int cur_season_total_user_count;
    public int cur_season_group_total_user_count;
    public int cur_season_play_count;
    public int cur_season_win_count;
    public int cur_season_lose_count;
    public int cur_season_end_seconds;
    public int next_season_start_seconds;
    public int next_charge_pvp_play_point_seconds;
    public int pre_season_reward;
}
