/// <summary>
/// One thing a shop purchase gave. table_type names the table table_id is in: 1 package, 2 hero,
/// 3 item, 4 equipment.
/// </summary>
public class ShopProduct
{
	public int table_type;
	public int table_id;
	public int count;
	public int prefix_id;
	public int attribute;
}
