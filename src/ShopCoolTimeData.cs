/// <summary>
/// Seconds left before a shop product can be bought again, and how often it has been bought.
/// </summary>
public class ShopCoolTimeData
{
	public int id;
	public int cool_time;
	public int buy_count;
}
