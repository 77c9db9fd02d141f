/// <summary>
/// Carries one guild_id string as its only field.
/// </summary>
public class C2S_HeroInven
{
    public string guild_id;
}
