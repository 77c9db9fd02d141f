/// <summary>
/// Declares no fields, so an instance holds nothing.
/// </summary>
public class C2S_ShopUI
{
}
