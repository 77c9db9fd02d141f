/// <summary>
/// Carries a single guild_id string and nothing more.
/// </summary>
public class C2S_Guild_Battle_Town_Reward
{
    public string guild_id;
}
