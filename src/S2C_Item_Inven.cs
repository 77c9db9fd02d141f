/// <summary>
/// The item inventory; ItemInven keeps it as ItemInvenData.
/// </summary>
public class S2C_Item_Inven
{
    public int result;
    public ItemInfo[] item = new ItemInfo[0];
}
