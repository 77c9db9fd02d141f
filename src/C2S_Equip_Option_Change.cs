/// <summary>
/// Carries one uid as its only field.
/// </summary>
public class C2S_Equip_Option_Change
{
    public int uid;
}
