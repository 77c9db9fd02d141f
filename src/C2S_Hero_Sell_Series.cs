/// <summary>
/// Carries a hero_uids array and an int sell_price.
/// </summary>
public class C2S_Hero_Sell_Series
{
    public int[] hero_uids;
    public int sell_price;
}
