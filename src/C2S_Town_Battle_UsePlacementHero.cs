/// <summary>
/// Holds a single hero_uid int as its only field.
/// </summary>
public class C2S_Town_Battle_UsePlacementHero
{
    public int hero_uid;
}
