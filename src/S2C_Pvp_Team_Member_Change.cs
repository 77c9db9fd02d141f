/// <summary>
/// Carries only an int result code, nothing else.
/// </summary>
public class S2C_Pvp_Team_Member_Change
{
    public int result;
}
