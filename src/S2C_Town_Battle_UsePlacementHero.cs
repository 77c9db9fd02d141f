/// <summary>
/// Holds a result code and one int hero_uid.
/// </summary>
public class S2C_Town_Battle_UsePlacementHero
{
    public int result;
    public int hero_uid;
}
