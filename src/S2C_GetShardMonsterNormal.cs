/// <summary>
/// Holds a result code and one int heroId, the same shape as S2C_GetShardMonsterBoss.
/// </summary>
public class S2C_GetShardMonsterNormal
{
    public int result;
    public int heroId;
}
