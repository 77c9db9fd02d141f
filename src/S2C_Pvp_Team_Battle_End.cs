/// <summary>
/// result is a PvpTeamEnd.
/// </summary>
public class S2C_Pvp_Team_Battle_End
{
    public int result;
}
