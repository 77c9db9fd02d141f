/// <summary>
/// Holds a single target_uid int and nothing else.
/// </summary>
public class C2S_Pvp_Arena_Battle_ChangeTarget
{
    public int target_uid;
}
