/// <summary>
/// Holds one int result code; a plain data holder without methods.
/// </summary>
public class S2C_Castle_Mission_Start
{
    public int result;
}
