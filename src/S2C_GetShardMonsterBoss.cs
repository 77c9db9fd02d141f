/// <summary>
/// Holds a result code and one int heroId.
/// </summary>
public class S2C_GetShardMonsterBoss
{
    public int result;
    public int heroId;
}
