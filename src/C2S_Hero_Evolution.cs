/// <summary>
/// Carries an array of evolution_uids, an ItemTypeEnum priceType and an int price.
/// </summary>
public class C2S_Hero_Evolution
{
    public int[] evolution_uids;
    public ItemTypeEnum priceType;
    public int price;
}
