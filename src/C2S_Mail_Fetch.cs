/// <summary>
/// Holds one uid int and nothing else.
/// </summary>
public class C2S_Mail_Fetch
{
    public int uid;
}
