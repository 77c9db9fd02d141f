/// <summary>
/// The allied heroes that join a guild battle; result is a TownBattleSomeoneHeroResult.
/// </summary>
public class S2C_Town_Battle_SomeoneHero
{
    public int result;
    public HeroInfo[] ally_hero_list;
}
