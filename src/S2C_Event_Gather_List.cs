/// <summary>
/// Holds a result code and an array of GatherEventInfo entries.
/// </summary>
public class S2C_Event_Gather_List
{
    public int result;
    public GatherEventInfo[] gather_list;
}
