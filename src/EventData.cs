/// <summary>
/// One running event (EventID) with its title, text and the seconds it still runs.
/// </summary>
public class EventData
{
    public int event_id;
    public string title;
    public string text;
    public int remain_seconds;
}
