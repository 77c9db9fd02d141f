/// <summary>
/// Holds one open_type int and nothing else.
/// </summary>
public class C2S_Event_Count
{
    public int open_type;
}
