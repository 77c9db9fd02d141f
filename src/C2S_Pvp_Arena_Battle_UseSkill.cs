/// <summary>
/// Carries a skill_idx int and an array of chain_target_uids.
/// </summary>
public class C2S_Pvp_Arena_Battle_UseSkill
{
    public int skill_idx;
    public int[] chain_target_uids;
}
