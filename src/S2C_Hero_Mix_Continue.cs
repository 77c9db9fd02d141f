/// <summary>
/// Holds a result code and two HeroInfo records, hero and firstHero.
/// </summary>
public class S2C_Hero_Mix_Continue
{
    public int result;
    public HeroInfo hero;
    public HeroInfo firstHero;
}
