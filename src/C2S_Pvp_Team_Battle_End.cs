/// <summary>
/// is_win is a PvpTeamIsWin.
/// </summary>
public class C2S_Pvp_Team_Battle_End
{
    public int is_win;
    public string auth_key;
}
