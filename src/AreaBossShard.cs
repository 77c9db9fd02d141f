/// <summary>
/// One area's monster shards: how many the user holds, how many normal and boss draws are used
/// today, and the seconds until each draw comes back.
/// </summary>
public class AreaBossShard
{
    public int areaIndex;
    public int shardCount;
    public int getCountNormal;
    public int getCountBoss;
    public int next_normal_time;
    public int next_boss_time;
}
