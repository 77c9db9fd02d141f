/// <summary>
/// Shop product categories HERO, GEM, KEY and GOLD, numbered 0 to 3.
/// </summary>
public enum ShopProductType
{
	HERO,
	GEM,
	KEY,
	GOLD
}
