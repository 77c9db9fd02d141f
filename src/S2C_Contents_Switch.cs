/// <summary>
/// The contents (ContentsType) that the server has switched off.
/// </summary>
public class S2C_Contents_Switch
{
    public int result;
    public int[] off_contents;
}
