/// <summary>
/// Declares no fields, so instances carry no values.
/// </summary>
public class C2S_Guild_List
{
}
