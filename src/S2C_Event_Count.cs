/// <summary>
/// Carries just an int result code and nothing more.
/// </summary>
public class S2C_Event_Count
{
    public int result;
}
