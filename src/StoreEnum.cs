/// <summary>
/// Store constant that caps sell items at 6.
/// </summary>
public enum StoreEnum
{
	kMaxSellItemCount = 6
}
