/// <summary>
/// Holds a result code and an int new_count.
/// </summary>
public class S2C_Mail_New
{
    public int result;
    public int new_count;
}
