/// <summary>
/// Carries one guild_id string as its only field.
/// </summary>
public class C2S_Guild_Attend
{
    public string guild_id;
}
