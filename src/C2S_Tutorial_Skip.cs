/// <summary>
/// Declares no fields; its instances hold nothing.
/// </summary>
public class C2S_Tutorial_Skip
{
}
