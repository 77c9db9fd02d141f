/// <summary>
/// Asks for count lines of the team battle rank list (Group), from start_rank.
/// </summary>
public class C2S_Pvp_Team_Rank_Group
{
    public int start_rank;
    public int count;
}
