/// <summary>
/// Carries one guild_id string and nothing else.
/// </summary>
public class C2S_Guild_Battle_Town_Info
{
    public string guild_id;
}
