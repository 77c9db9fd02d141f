/// <summary>
/// The player's arena standing: free plays left, tickets, season point and rank.
/// </summary>
public class S2C_Pvp_Arena_Info
{
    public int result;
    public int play_point;
    public int jewel_count;
    public int season_point;
    public int season_rank;
}
