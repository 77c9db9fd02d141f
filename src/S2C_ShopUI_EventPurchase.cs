/// <summary>
/// An event product's purchase result, handled as a shop purchase.
/// </summary>
public class S2C_ShopUI_EventPurchase : S2C_ShopUI_Purchase
{
}
