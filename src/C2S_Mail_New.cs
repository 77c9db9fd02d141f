/// <summary>
/// Has no fields; an instance carries no values at all.
/// </summary>
public class C2S_Mail_New
{
}
