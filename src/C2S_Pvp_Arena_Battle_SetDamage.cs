/// <summary>
/// Damage done to target_uid (a heal when negative).
/// </summary>
public class C2S_Pvp_Arena_Battle_SetDamage
{
    public int target_uid;
    public int damage;
    public bool play_hit_animation;
    public bool is_summon;
}
