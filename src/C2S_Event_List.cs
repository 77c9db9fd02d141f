/// <summary>
/// Field-less class whose instances carry no values.
/// </summary>
public class C2S_Event_List
{
}
