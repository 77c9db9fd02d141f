/// <summary>
/// No fields are declared; an instance carries nothing.
/// </summary>
public class C2S_Castle_Mission_Info
{
}
