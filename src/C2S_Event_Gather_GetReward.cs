/// <summary>
/// Holds one event_id int and nothing else.
/// </summary>
public class C2S_Event_Gather_GetReward
{
    public int event_id;
}
