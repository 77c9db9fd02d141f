/// <summary>
/// Declares no fields; its instances carry no values.
/// </summary>
public class C2S_Event_Gather_List
{
}
