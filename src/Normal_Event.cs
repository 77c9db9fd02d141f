/// <summary>
/// A running sale on one shop product: the sale price, the price when bought again, the discount
/// shown and the extra amount given.
/// </summary>
public class Normal_Event
{
	public int id;
	public int sale_count;
	public int continue_sale_count;
	public int sale_percent;
	public int bonus_count;
}
