/// <summary>
/// Declares no fields; an instance of it carries nothing.
/// </summary>
public class C2S_Ping
{
}
