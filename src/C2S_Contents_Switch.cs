/// <summary>
/// Field-free class whose instances hold no values.
/// </summary>
public class C2S_Contents_Switch
{
}
