/// <summary>
/// Carries a portion_uids array and an is_auto_skill flag.
/// </summary>
public class C2S_Town_Battle_PlayStart
{
    public int[] portion_uids;
    public bool is_auto_skill;
}
