/// <summary>
/// A player in the arena: who it is, where it starts, its heroes and the hero in play, and its
/// kills so far.
/// </summary>
public class PAUserHeroInfo
{
    public int user_uid;
    public string nick_name;
    public int start_zone_index;
    public int play_hero_index;
    public int killCount;
    public HeroInfo[] hero;
    public HeroCharacter[] heroCharacter;
}
