/// <summary>
/// Field-free class whose instances carry no values.
/// </summary>
public class C2S_User_Info
{
}
