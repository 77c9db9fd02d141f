/// <summary>
/// Carries only an int result code, nothing else.
/// </summary>
public class S2C_ShopUI_Present
{
    public int result;
}
