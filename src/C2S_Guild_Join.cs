/// <summary>
/// Carries one guild_id string as its only member.
/// </summary>
public class C2S_Guild_Join
{
    public string guild_id;
}
