/// <summary>
/// Holds a result code and an int attend_count.
/// </summary>
public class S2C_Guild_Attend
{
    public int result;
    public int attend_count;
}
