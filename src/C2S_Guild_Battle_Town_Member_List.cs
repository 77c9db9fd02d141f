/// <summary>
/// Carries a single guild_id string as its only member.
/// </summary>
public class C2S_Guild_Battle_Town_Member_List
{
    public string guild_id;
}
