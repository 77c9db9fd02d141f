/// <summary>
/// result is a PvpTeamStartResult; on success the opponent, its team and the seconds the match
/// lasts.
/// </summary>
public class S2C_Pvp_Team_Battle_Start
{
    public int result;
    public string auth_key;
    public int end_time_seconds;
    public string match_user_nickname;
    public SomeoneInfo[] match_heroes;
}
