/// <summary>
/// Carries one order_id string as its only field.
/// </summary>
public class C2S_Inapp_Purchase
{
    public string order_id;
}
