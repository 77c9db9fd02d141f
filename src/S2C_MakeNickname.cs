/// <summary>
/// Holds a result code and a long nickname_no.
/// </summary>
public class S2C_MakeNickname
{
    public int result;
    public long nickname_no;
}
