/// <summary>
/// Holds a result code, a count, the bought ShopProduct list, a cool time and a verify flag.
/// </summary>
public class S2C_ShopUI_Purchase
{
    public int result;
    public int count;
    public ShopProduct[] buy_items;
    public int cool_time;
    public bool isVerify;
}
