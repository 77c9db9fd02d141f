/// <summary>
/// Holds a single int result code and no other fields.
/// </summary>
public class S2C_Kick
{
    public int result;
}
