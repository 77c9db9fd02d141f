/// <summary>
/// Has no fields, so its instances carry no values.
/// </summary>
public class C2S_Town_Check_Attck
{
}
