/// <summary>
/// Carries one guild_id string as its only field.
/// </summary>
public class C2S_Guild_Battle_Town_Request
{
    public string guild_id;
}
