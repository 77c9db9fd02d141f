/// <summary>
/// Holds an areaIndex and a useType, both of them ints.
/// </summary>
public class C2S_GetShardMonsterBoss
{
    public int areaIndex;
    public int useType;
}
