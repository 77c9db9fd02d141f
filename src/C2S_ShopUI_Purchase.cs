/// <summary>
/// Carries an int id plus the buy_again and isVerify flags.
/// </summary>
public class C2S_ShopUI_Purchase
{
    public int id;
    public bool buy_again;
    public bool isVerify;
}
