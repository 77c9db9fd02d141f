/// <summary>
/// Holds a result code and an array of Rank_Info entries.
/// </summary>
public class S2C_Pvp_Team_Rank_All
{
    public int result;
    public Rank_Info[] rank_list;
}
