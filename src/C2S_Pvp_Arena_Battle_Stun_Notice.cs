/// <summary>
/// Holds the target_uid and skill_id ints.
/// </summary>
public class C2S_Pvp_Arena_Battle_Stun_Notice
{
    public int target_uid;
    public int skill_id;
}
