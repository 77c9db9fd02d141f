/// <summary>
/// Carries only an int result code and nothing else.
/// </summary>
public class S2C_Hero_Leader
{
    public int result;
}
