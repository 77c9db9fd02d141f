/// <summary>
/// Carries a single is_jewel boolean as its only field.
/// </summary>
public class C2S_Pvp_Team_Battle_Start
{
    public bool is_jewel;
}
