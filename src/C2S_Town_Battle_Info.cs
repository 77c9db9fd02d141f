/// <summary>
/// Field-free class whose instances hold no data.
/// </summary>
public class C2S_Town_Battle_Info
{
}
