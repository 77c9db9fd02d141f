/// <summary>
/// Carries an array of portion_uids and an is_auto_skill flag.
/// </summary>
public class C2S_Guild_Battle_Town_PlayStart
{
    public int[] portion_uids;
    public bool is_auto_skill;
}
