/// <summary>
/// Carries a to_user_uid string and a jewel_count int.
/// </summary>
public class C2S_ShopUI_Present
{
    public string to_user_uid;
    public int jewel_count;
}
