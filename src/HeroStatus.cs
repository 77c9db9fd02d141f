/// <summary>
/// Holds three plain integer stats: attack, defense and hit points.
/// </summary>
public class HeroStatus
{
    public int attack;
    public int defense;
    public int hp;
}
