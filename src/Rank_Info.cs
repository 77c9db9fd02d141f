/// <summary>
/// One line of a rank list as the server sends it.
/// </summary>
public class Rank_Info
{
    public int rank;
    public string user_id;
    public string nickname;
    public int level;
    public int point;
    public int grade;
}
