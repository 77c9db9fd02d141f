/// <summary>
/// Declares no fields; an instance of it carries no values.
/// </summary>
public class C2S_AttendEvent
{
}
