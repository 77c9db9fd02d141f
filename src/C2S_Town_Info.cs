/// <summary>
/// Declares no fields, so an instance holds no data.
/// </summary>
public class C2S_Town_Info
{
}
