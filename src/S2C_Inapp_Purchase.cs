/// <summary>
/// Carries only an int result code, no purchase details.
/// </summary>
public class S2C_Inapp_Purchase
{
    public int result;
}
