/// <summary>
/// Carries only an int result code, with no placement data.
/// </summary>
public class S2C_Hero_Place
{
    public int result;
}
