/// <summary>
/// Has the same two int fields as the boss variant: areaIndex and useType.
/// </summary>
public class C2S_GetShardMonsterNormal
{
    public int areaIndex;
    public int useType;
}
