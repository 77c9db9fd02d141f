/// <summary>
/// No fields are declared, so it carries no values.
/// </summary>
public class C2S_Equip_Inven
{
}
