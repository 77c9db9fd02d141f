/// <summary>
/// Declares no members; an instance holds no values at all.
/// </summary>
public class C2S_Costume_Inven
{
}
