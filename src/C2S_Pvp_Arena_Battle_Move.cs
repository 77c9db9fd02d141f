/// <summary>
/// Carries the float fields x, y and z and a target_uid int.
/// </summary>
public class C2S_Pvp_Arena_Battle_Move
{
    public float x;
    public float y;
    public float z;
    public int target_uid;
}
