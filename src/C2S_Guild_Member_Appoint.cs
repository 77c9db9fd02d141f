/// <summary>
/// Carries guild_id and user_uid strings plus an int grade.
/// </summary>
public class C2S_Guild_Member_Appoint
{
    public string guild_id;
    public string user_uid;
    public int grade;
}
