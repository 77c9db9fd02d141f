/// <summary>
/// Has no fields; an instance of it holds no values.
/// </summary>
public class C2S_Item_Inven
{
}
