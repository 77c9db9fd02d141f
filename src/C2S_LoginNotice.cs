/// <summary>
/// Declares no fields; instances of it carry nothing.
/// </summary>
public class C2S_LoginNotice
{
}
