/// <summary>
/// Holds two HeroInfo records, firstHero and hero, without a result code.
/// </summary>
public class S2C_Hero_Mix_Continue_Data
{
    public HeroInfo firstHero;
    public HeroInfo hero;
}
