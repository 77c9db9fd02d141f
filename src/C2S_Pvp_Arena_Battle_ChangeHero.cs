/// <summary>
/// Carries party_index, hp, x, y and z, plus an is_dead flag.
/// </summary>
public class C2S_Pvp_Arena_Battle_ChangeHero
{
    public int party_index;
    public int hp;
    public float x;
    public float y;
    public float z;
    public bool is_dead;
}
