/// <summary>
/// Carries only an int result code and no member data.
/// </summary>
public class S2C_Guild_Member_Appoint
{
    public int result;
}
