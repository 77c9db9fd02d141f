/// <summary>
/// Carries one guild_id string and no other field.
/// </summary>
public class C2S_Guild_Info
{
    public string guild_id;
}
