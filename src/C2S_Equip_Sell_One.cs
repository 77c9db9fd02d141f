/// <summary>
/// Carries a single uid, unlike the array in C2S_Equip_Sell.
/// </summary>
public class C2S_Equip_Sell_One
{
    public int uid;
}
