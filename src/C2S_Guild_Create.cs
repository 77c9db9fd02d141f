/// <summary>
/// Carries a guild_name string and a mark_id int.
/// </summary>
public class C2S_Guild_Create
{
    public string guild_name;
    public int mark_id;
}
