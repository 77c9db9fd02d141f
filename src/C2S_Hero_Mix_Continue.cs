/// <summary>
/// Holds a single uid_first int and nothing else.
/// </summary>
public class C2S_Hero_Mix_Continue
{
    public int uid_first;
}
